using System;

namespace Any.Brand
{
    /// <summary>
    /// 系统上下文
    /// </summary>
    [Serializable]
    public class Context : IDisposable
    {
        #region [ + Att ]
        //---------------------------------------------

        private const int _SoftAgentID = 10001;                                                         // 系统代理机构ID        
        /// <summary>
        /// 软件详情
        /// </summary>
        private const string _SoftAgentName = "www.vendor.example";              // 系统代理单位
        /// <summary>
        /// 软件详情英文
        /// </summary>
        private const string _SoftAgentNameEn = "www.vendor.example";          // 系统代理单位
        /// <summary>
        /// 软件简称
        /// </summary>
        private const string _SoftAgentShortName = "Evmevan";                          // 系统代理单位简称
        /// <summary>
        /// 软件简称英文
        /// </summary>
        private const string _SoftAgentShortNameEn = "Evmevan";                      // 系统代理单位简称        
        /// <summary>
        /// 软件LOGO-CHINESE
        /// </summary>
        private const string _SoftAgentLogoName = "logo.gif";                     // 系统代理单位LOGO
        /// <summary>
        /// 软件LOGO-ENGISH
        /// </summary>
        private const string _SoftAgentLogoNameEn = "logo-en.gif";                 // 系统代理单位LOGO
        /// <summary>
        /// 软件主页
        /// </summary>
        private const string _SoftAgentMainSite = "www.vendor.example";                // 代理商主页
        /// <summary>
        /// 软件帮助主页
        /// </summary>
        private const string _SoftAgentHelpSite = "help.vendor.example";           // 系统帮助主页
        /// <summary>
        /// 软件授权页面
        /// </summary>
        private const string _SoftAgentLicencePage = "license.html";
        /// <summary>
        /// 软件解决方案
        /// </summary>
        private const string _SoftAgentSolutionPage = "solution.html";
        /// <summary>
        /// This and the next three server URL constants hold text that is not a readable address.
        /// Their getters return it exactly as stored, and this class never converts it.
        /// </summary>
        private const string _SoftAgentTemplateFileUrl = "DmnIcAWg70JABcZAkFynDfKvQCjRF9tKTUPjh0aEnXLm+2S/Zoy2JyrLpXqzOzdYo8gyurSRSgHOjAvVL5X9Aw=="; // 系统模板下载URL

        /// <summary>
        /// 模板更新服务器
        /// </summary>
        private const string _SoftAgentTemplateSevUrl = "DmnIcAWg70JABcZAkFynDfKvQCjRF9tKTUPjh0aEnXLm+2S/Zoy2J19AXcdbcGgzKtQYC8SAMt7s4fgwpWUoHQ==";    // 系统模板更新服务器URL

        /// <summary>
        /// 更新服务服务器
        /// </summary>
        private const string _SoftAgentUpdateSevUrl = "DmnIcAWg70JABcZAkFynDfKvQCjRF9tKTUPjh0aEnXLm+2S/Zoy2J6f5Jh6O1pGKKeTaSIBfa6/emd0U2MBASA==";      // 系统更新服务URL

        /// <summary>
        /// 许可服务服务器
        /// </summary>
        private const string _SoftAgentLicenseSevUrl = "DmnIcAWg70JABcZAkFynDfKvQCjRF9tKTUPjh0aEnXLm+2S/Zoy2Jw2SB8lnqHJOxfq/nPP7+wBYEV8Ax2+tfg==";   // 系统许可服务URL

        /// <summary>
        /// 邮件服务器
        /// </summary>
        private const string _SoftEmailServer = "z4uPktYGO+zcTpDEY6vXpg==";                                                                               // 邮件服务器
        /// <summary>
        /// 邮件通行证
        /// </summary>
        private const string _SoftEmailPassport = "dDYq/dh7XZ65PQC99DTG2A==";                                                                          // 邮件通行证✲
        /// <summary>
        /// 邮件密码
        /// </summary>
        private const string _SoftEmailPwd = "AAl5ZYg2YhQhpfiCRhwjQyssFXkxgf7h8uHdxHrokfs=";                                                         // 邮件密码
        /// <summary>
        /// 邮件地址
        /// </summary>
        private const string _SoftEmailAdress = "dDYq/dh7XZ4bHwZWREBhSsB1hi3iEXWHCHccmcKF9B8=";                                                      // 邮件地址
        /// <summary>
        /// 邮件服务器端口
        /// </summary>
        private const int _SoftEmailServerPort = 587;                                                                                                        // 邮件服务器
        /// <summary>
        /// 是否ＳＳＬ
        /// </summary>
        private const bool _SoftEmailIsSsl = true;
        /// <summary>
        /// 软件名
        /// </summary>
        private const string _SoftName = "建站专家";
        /// <summary>
        /// 软件名英文
        /// </summary>
        private const string _SoftNameEn = "Evmevan";
        /// <summary>
        /// 软件简称
        /// </summary>
        private const string _SoftShortName = "Jzzj";
        /// <summary>
        /// 系统提供者
        /// </summary>
        private const string _SoftAgentCopyRight = "Copyright © {0} {1} All Rights Reserved";                        // 系统提供者
        /// <summary>
        /// The default theme name, returned unchanged by SoftAgentStageThremeName.
        /// </summary>
        private const string _SoftAgentStageThremeName = "Base";                                                       // 系统默认主题名称
        /// <summary>
        /// 系统技术支持邮箱
        /// </summary>
        private const string _SoftTechEmail = "tech@vendor.example";
        //---------------------------------------------
        #endregion

        #region [ + Construct , Dispose ]
        //---------------------------------------------

        /// <summary>
        /// 构造
        /// </summary>
        public Context()
        {
        }

        /// <summary>
        /// 析构
        /// </summary>
        ~Context()
        {
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
        }
        //---------------------------------------------
        #endregion

        #region [ + Properity Public ]
        //---------------------------------------------

        /// <summary>
        /// 系统技术支持邮箱
        /// </summary>
        public string SoftTechEmail
        {
            // Every value is a private const behind a property. Other assemblies therefore read
            // the current value at run time and pick up a change once this assembly is rebuilt,
            // without being recompiled themselves.
            get
            {
                return _SoftTechEmail;
            }
        }

        /// <summary>
        /// 系统通用代理商ID
        /// </summary>
        public int SoftAgentID
        {
            // A fixed number, 10001. It is the only int identity value in this class.
            get { return _SoftAgentID; }
        }

        /// <summary>
        /// 系统通用代理商
        /// </summary>
        public string SoftAgentName
        {
            // Holds the same bare host as SoftAgentNameEn and SoftAgentMainSite, with no scheme or
            // path.
            get { return _SoftAgentName; }
        }

        /// <summary>
        /// 系统通用代理商英文
        /// </summary>
        public string SoftAgentNameEn
        {
            get { return _SoftAgentNameEn; }
        }

        /// <summary>
        /// 系统通用代理商简称
        /// </summary>
        public string SoftAgentShortName
        {
            get { return _SoftAgentShortName; }
        }

        /// <summary>
        /// 系统通用代理商简称英文
        /// </summary>
        public string SoftAgentShortNameEn
        {
            get { return _SoftAgentShortNameEn; }
        }

        /// <summary>
        /// 系统通用LOGO
        /// </summary>
        public string SoftAgentLogoName
        {
            // The file name for the Chinese logo, with no folder. SoftAgentLogoNameEn holds the
            // English one.
            get { return _SoftAgentLogoName; }
        }

        /// <summary>
        /// 系统通用LOGO英文
        /// </summary>
        public string SoftAgentLogoNameEn
        {
            // The file name for the English logo, with no folder.
            get { return _SoftAgentLogoNameEn; }
        }

        /// <summary>
        /// 系统主页面
        /// </summary>
        public string SoftAgentMainSite
        {
            // A host name only, with no scheme. Changing it does not change SoftAgentName, which
            // holds the same text in a separate constant.
            get { return _SoftAgentMainSite; }
        }

        /// <summary>
        /// 系统帮助主页
        /// </summary>
        public string SoftAgentHelpSite
        {
            // A bare host, with no scheme, like the main site.
            get { return _SoftAgentHelpSite; }
        }

        /// <summary>
        /// 软件授权页面
        /// </summary>
        public string SoftAgentLicencePage
        {
            // A file name only, with no host or folder.
            get { return _SoftAgentLicencePage; }
        }

        /// <summary>
        /// 软件解决方案练级地址
        /// </summary>
        public string SoftAgentSolutionPage
        {
            // A file name only, with no host or folder, like the licence page.
            get { return _SoftAgentSolutionPage; }
        }

        /// <summary>
        /// 系统模板下载地址 (PUT URL)
        /// </summary>
        public string SoftAgentTemplateFileUrl
        {
            // Returns the stored text unchanged, not a plain URL.
            get { return _SoftAgentTemplateFileUrl; }
        }

        /// <summary>
        /// 模板下载地址
        /// </summary>
        public string SoftAgentTemplateSevUrl
        {
            get { return _SoftAgentTemplateSevUrl; }
        }

        /// <summary>
        /// 更新服务服务器
        /// </summary>
        public string SoftAgentUpdateSevUrl
        {
            get { return _SoftAgentUpdateSevUrl; }
        }

        /// <summary>
        /// 许可服务服务器
        /// </summary>
        public string SoftAgentLicenseSevUrl
        {
            get { return _SoftAgentLicenseSevUrl; }
        }

        /// <summary>
        /// 系统提供者
        /// </summary>
        public string SoftAgentCopyRight
        {
            get { return _SoftAgentCopyRight; }
        }

        /// <summary>
        /// 系统默认主题名称
        /// </summary>
        public string SoftAgentStageThremeName
        {
            // Returns the default theme name, "Base", as stored.
            get { return _SoftAgentStageThremeName; }
        }

        /// <summary>
        /// 邮箱服务器地址
        /// </summary>
        public string SoftEmailServer
        {
            // Like the URL values, the mail server, passport, password and address come back
            // exactly as stored, with no conversion here.
            get { return _SoftEmailServer; }
        }

        /// <summary>
        /// 邮件服务器端口
        /// </summary>
        public int SoftEmailServerPort
        {
            // Port 587 is read together with SoftEmailIsSsl, which is true. Change both together
            // so the port and the SSL setting still match.
            get { return _SoftEmailServerPort; }
        }

        /// <summary>
        /// 邮箱服务器通行证
        /// </summary>
        public string SoftEmailPassport
        {
            get { return _SoftEmailPassport; }
        }

        /// <summary>
        /// 邮件密码
        /// </summary>
        public string SoftEmailPwd
        {
            get { return _SoftEmailPwd; }
        }

        /// <summary>
        /// 邮件地址
        /// </summary>
        public string SoftEmailAdress
        {
            get { return _SoftEmailAdress; }
        }

        /// <summary>
        /// 是否SSL
        /// </summary>
        public bool SoftEmailIsSsl
        {
            // Always true, because it comes from a constant. It pairs with port 587.
            get { return _SoftEmailIsSsl; }
        }

        /// <summary>
        /// 软件名称
        /// </summary>
        public string SoftName
        {
            // Chinese text. SoftNameEn holds the English name, and SoftShortName differs from
            // SoftAgentShortName.
            get { return _SoftName; }
        }

        /// <summary>
        /// 软件英文名称
        /// </summary>
        public string SoftNameEn
        {
            get { return _SoftNameEn; }
        }

        /// <summary>
        /// 软件简称
        /// </summary>
        public string SoftShortName
        {
            // Differs from SoftAgentShortName, so the two short names are not interchangeable.
            get { return _SoftShortName; }
        }
        //---------------------------------------------
        #endregion
    }
}
