/*
 * Holds site-wide settings. Every property is an instance member, but each reads and writes a
 * private static field, so all GlobalContext objects share one set of values and a change made
 * through any instance is seen by all. Most properties are plain get/set pairs. The exceptions are
 * SysSetting, whose setter also resets SysTimeOut; SysImgTempRelPath, which is read-only; and the
 * icon properties, which build a file-type icon path through IOHelper on every read.
 */
using System;
using Any.Model;

namespace Any
{
    /// <summary>
    /// GlobalSetting
    ///</summary>
    [Serializable]
    public sealed class GlobalContext
    {
        /// <summary>
        /// Does no work, so creating an instance neither resets nor initialises the shared static
        /// values.
        /// </summary>
        public GlobalContext() { }

        /// <summary>
        /// These fields live as long as the application domain and keep their values across
        /// instances. The initializers below are what callers see before any setter runs.
        /// </summary>
        private static string _SysRootPath = string.Empty;
        /// <summary>
        /// Has no setter, so this path changes only by editing the initializer here.
        /// </summary>
        private static string _SysImgTempRelPath = "Common/img/temp/"; //可强制修改
        /// <summary>
        /// Starts at 20, and the SysSetting setter overwrites it every time it runs.
        /// </summary>
        private static int _SysTimeOut = 20;
        /// <summary>
        /// Stays null until SysSetting is assigned.
        /// </summary>
        private static CompanySetting _SysSetting = null;
        private static string _InitMode = "20";
        private static string _SysVer = "1";
        private static string _SysLan = string.Empty;
        private static string _SysLanOld = string.Empty;
        private static string _SysAllowType = string.Empty;
        private static string _SysLogLevel = "None";
        /// <summary>
        /// IsUpdating and IsActioning start false and change only when a caller uses their setters.
        /// </summary>
        private static bool _IsUpdating = false;
        private static bool _IsActioning = false;
        private static string _SysDomain = string.Empty;
        private static string _SysPublicIp = string.Empty;
        private static string _SysRootUrl = string.Empty;
        private static string _SysRelativeUrl = string.Empty;
        /// <summary>
        /// SysCss and SysJs start empty, which the property comments define as no version control.
        /// </summary>
        private static string _SysCss = "";
        private static string _SysJs = "";
        private static string _License = string.Empty;

        #region 属性
        /// <summary>
        /// RootPath站点根路径,如C:/WWW/Site/，末尾带/
        /// </summary>
        public string SysRootPath
        {
            // The summary asks for a trailing slash, but the setter stores the value as given
            // without adding or checking one.
            get { return _SysRootPath; }
            set { _SysRootPath = value; }
        }

        /// <summary>
        /// Temp目录图片相对URL路径
        /// </summary>
        public string SysImgTempRelPath
        {
            get { return _SysImgTempRelPath; }
        }

        /// <summary>
        /// SysTimeOut SysSetting为null,可人为手动修改超时设置
        /// </summary>
        public int SysTimeOut
        {
            get { return _SysTimeOut; }
            // A value set here lasts only until SysSetting is next assigned, because that setter
            // replaces it.
            set { _SysTimeOut = value; }
        }

        /// <summary>
        /// Sys系统设置
        /// </summary>
        public CompanySetting SysSetting
        {
            get { return _SysSetting; }
            set
            {
                _SysSetting = value;
                // Keeps the timeout in step with the settings object. Assigning null restores 20,
                // and anything else copies SoftTimeOut; for example, a setting with SoftTimeOut 30
                // makes SysTimeOut return 30 for every instance. A manual override is therefore
                // lost unless it is made after SysSetting is assigned.
                _SysTimeOut = value != null ? value.SoftTimeOut : 20;
            }
        }

        /// <summary>
        /// 初始化模式
        /// </summary>
        public string InitMode
        {
            get { return _InitMode; }
            set { _InitMode = value; }
        }

        /// <summary>
        /// 版本SysVer
        /// </summary>
        public string SysVer
        {
            get { return _SysVer; }
            set { _SysVer = value; }
        }

        /// <summary>
        /// Lan 语言
        /// </summary>
        public string SysLan
        {
            get { return _SysLan; }
            set { _SysLan = value; }
        }

        /// <summary>
        /// Lan 语言上一次
        /// </summary>
        public string SysLanOld
        {
            // Stored independently of SysLan. Setting SysLan does not copy the previous value
            // here, so callers must keep the two in step themselves.
            get { return _SysLanOld; }
            set { _SysLanOld = value; }
        }

        /// <summary>
        /// AllowType 允许上传的样式
        /// </summary>
        public string SysAllowType
        {
            get { return _SysAllowType; }
            set { _SysAllowType = value; }
        }

        /// <summary>
        /// 开启的日志级别
        /// </summary>
        public string SysLogLevel
        {
            get { return _SysLogLevel; }
            set { _SysLogLevel = value; }
        }

        /// <summary>
        /// IsUpdating
        /// </summary>
        public bool IsUpdating
        {
            get { return _IsUpdating; }
            set { _IsUpdating = value; }
        }

        /// <summary>
        /// IsActioning
        /// </summary>
        public bool IsActioning
        {
            get { return _IsActioning; }
            set { _IsActioning = value; }
        }

        /// <summary>
        /// 站点在发布之时，会修改这个配置属性，后台会加载，切勿手动修改!
        /// 带协议的域名地址，如:http://127.0.0.1/， 此属性末尾带/
        /// </summary>
        public string SysDomain
        {
            // Stored exactly as set, with no check for the protocol or trailing slash that the
            // summary describes.
            get { return _SysDomain; }
            set { _SysDomain = value; }
        }

        /// <summary>
        /// 访问后台时的主机客户端Id地址
        /// </summary>
        public string SysPublicIp
        {
            get { return _SysPublicIp; }
            set { _SysPublicIp = value; }
        }

        /// <summary>
        /// 当前根路径URL，根据SysDomain设置的, 此属性末尾带/, 最好不要修改
        /// </summary>
        public string SysRootUrl
        {
            // Nothing in this class derives this from SysDomain; it holds only what a caller
            // assigns.
            get { return _SysRootUrl; }
            set { _SysRootUrl = value; }
        }

        /// <summary>
        /// 当前相对根路径URL
        /// </summary>
        public string SysRelativeUrl
        {
            get { return _SysRelativeUrl; }
            set { _SysRelativeUrl = value; }
        }

        /// <summary>
        /// Css版本控制
        /// 设置为当前根路径,在开发测试时可使用,节省客户端缓存文件的时间
        /// 设置其它字符串,如:v16,来版本控制, 发布时推荐这样用
        /// 设置为空字符串,表示不使用版本控制
        /// </summary>
        public string SysCss
        {
            get { return _SysCss; }
            set { _SysCss = value; }
        }

        /// <summary>
        /// Js版本控制
        /// 设置为当前根路径,在开发测试时可使用,节省客户端缓存文件的时间
        /// 设置其它字符串,如:v16,来版本控制, 发布时推荐这样用
        /// 设置为空字符串,表示不使用版本控制
        /// </summary>
        public string SysJs
        {
            get { return _SysJs; }
            set { _SysJs = value; }
        }

        /// <summary>
        /// License 版制序列号
        /// </summary>
        public string License
        {
            get { return _License; }
            set { _License = value; }
        }

        #endregion

        #region 文件类型图标
        /// <summary>
        /// URLs of the file-type icons shown in file lists, under SysRelativeUrl ("/" when unset).
        /// </summary>
        private string FileIcon(string name)
        {
            // Joins the fixed folder, the name and a .png suffix, so "folder" becomes
            // Common/img/filetype/folder.png, and hands that relative path to
            // IOHelper.GetRelativeRootPath for the final URL. Nothing is cached, so the result is
            // rebuilt on every read.
            return Any.Helper.IOHelper.GetRelativeRootPath("Common/img/filetype/" + name + ".png");
        }

        /// <summary>
        /// 文件夹图标
        /// </summary>
        public string SysFoldAbsPath
        {
            // The icon properties differ only in the name they pass to FileIcon. Adding a type
            // means adding a property with a name whose .png sits in that folder.
            get { return FileIcon("folder"); }
        }

        /// <summary>
        /// 错误图标
        /// </summary>
        public string SysErrorAbsPath
        {
            get { return FileIcon("error"); }
        }

        /// <summary>
        /// 图片无法显示图标
        /// </summary>
        public string SysImgErrorAbsPath
        {
            get { return FileIcon("imgerror"); }
        }

        /// <summary>
        /// 音频图标
        /// </summary>
        public string SysAudioAbsPath
        {
            get { return FileIcon("audio"); }
        }

        /// <summary>
        /// 视频图标
        /// </summary>
        public string SysVideoAbsPath
        {
            get { return FileIcon("video"); }
        }

        /// <summary>
        /// 代码图标
        /// </summary>
        public string SysCodeAbsPath
        {
            get { return FileIcon("code"); }
        }

        /// <summary>
        /// 文本图标
        /// </summary>
        public string SysTxtAbsPath
        {
            get { return FileIcon("txt"); }
        }

        /// <summary>
        /// 压缩文件图标
        /// </summary>
        public string SysZipAbsPath
        {
            get { return FileIcon("zip"); }
        }

        /// <summary>
        /// PDF图标
        /// </summary>
        public string SysPdfAbsPath
        {
            get { return FileIcon("pdf"); }
        }

        /// <summary>
        /// Word图标
        /// </summary>
        public string SysWordAbsPath
        {
            get { return FileIcon("word"); }
        }

        /// <summary>
        /// Excel图标
        /// </summary>
        public string SysExclAbsPath
        {
            get { return FileIcon("excel"); }
        }

        /// <summary>
        /// PowerPoint图标
        /// </summary>
        public string SysPotAbsPath
        {
            get { return FileIcon("ppt"); }
        }

        /// <summary>
        /// Visio图标
        /// </summary>
        public string SysVsdAbsPath
        {
            get { return FileIcon("visio"); }
        }

        /// <summary>
        /// 程序图标
        /// </summary>
        public string SysExeAbsPath
        {
            // Like every icon getter, this goes through FileIcon and IOHelper again on each read,
            // so reading it in a loop repeats the path building.
            get { return FileIcon("exe"); }
        }
        #endregion

    }


}
