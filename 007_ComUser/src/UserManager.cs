/*
 * Manages site user accounts as a plugin: password and dynamic-key login, session checks against
 * an online-user store keyed by a passport taken from cookies, registration with validation and
 * per-email throttling, email activation, password reset by email, role discount lookup, and
 * schema install and upgrade. A login writes a fresh dynamic key to the database, the online
 * store, `m_loginCache` and the cookies. Later `IsLogin` calls compare the cookie key with those
 * copies, and rotate it once the user has been idle long enough. `GetUser`, `Logout` and the
 * setters all go through `IsLogin`, so they depend on this cookie state. The static caches are
 * shared by every instance, and `m_lock` guards the two dictionaries and in-place appends to the
 * user list.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Any;
using Any.Brand;
using Any.Core;
using Any.Helper;
using Any.IO;
using Any.Model;
using Any.Core.ORM;
using Any.Engine;

namespace Com_User
{
    public class UserManager : IPlugin, Any.Com.IUser
    {
        /// <summary>
        /// Salt placed in front of the plain password before hashing in `Login`, `Regist` and
        /// `SendNewPwdToEmail`. Stored hashes only match while this value stays the same, so
        /// changing it stops every existing password from verifying.
        /// </summary>
        private static string key = @"PASSWORD_SALT_PLACEHOLDER";

        /// <summary>
        /// The salt of every stored password; the parts that write passwords use this one.
        /// </summary>
        internal static string PasswordSalt
        {
            get { return key; }
        }

        /// <summary>
        /// 3DES key that `SendMailActivate` and `SendNewPwdToEmail` use to decrypt the built-in
        /// mail server settings from `Context` when `SysSetting` has no `EmailServer` configured.
        /// </summary>
        private static string emailSysPwdKey = @"EMAIL_3DES_KEY_PLACEHOLDER";

        /// <summary>
        /// Session timeout in minutes, shared by all instances. The value -1 means not loaded yet;
        /// `GetSiteTimeOut` replaces it the first time it runs and never reloads it afterwards.
        /// </summary>
        private static int m_Timeout = -1;

        /// <summary>
        /// Single lock for `m_loginCache`, `m_emailSManage` and the append in
        /// `ReFreshAllUserCache(User)`; every access to the two dictionaries in this class happens
        /// inside it.
        /// </summary>
        private static readonly object m_lock = new object();

        /// <summary>
        /// 防止恶意重复发送用户注册邮件
        /// </summary>
        private static Dictionary<string, DateTime> m_emailSManage = new Dictionary<string, DateTime>();

        /// <summary>
        /// Maps a passport to the dynamic key most recently recorded by this process. `IsLogin`
        /// accepts a cookie key that differs from the online record only if it equals this entry.
        /// </summary>
        private static Dictionary<string, string> m_loginCache = new Dictionary<string, string>();

        /// <summary>
        /// Holds at most one entry, under the key "ByCache", with the full user list loaded by
        /// `GetAllUsers`. A null or empty dictionary makes `GetUser` and `Regist` reload it from
        /// the master database.
        /// </summary>
        private static Dictionary<string, List<User>> m_allUserCache = null;

        #region IPlugin 成员

        /// <summary>
        /// Returns `length` uppercase hex characters from cryptographic random bytes. `(length + 1)
        /// / 2` bytes always give at least `length` digits: 32 gives 16 bytes and 32 characters,
        /// while 5 gives 3 bytes, whose 6 characters are cut to 5.
        /// </summary>
        private static string GetRandomHex(int length)
        {
            byte[] bytes = new byte[(length + 1) / 2];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            // `BitConverter` writes bytes as "AB-CD-…", so the dashes are removed before the
            // string is cut to the requested length.
            return BitConverter.ToString(bytes).Replace("-", string.Empty).Substring(0, length);
        }

        /// <summary>
        /// Loads the timeout once: a zero `SysTimeOut` falls back to 20, and any result under 20 is
        /// raised to 20. For example, 10 becomes 20, -5 becomes 20, and 45 stays 45.
        /// </summary>
        private static void GetSiteTimeOut()
        {
            if (-1 == m_Timeout)
            {
                GlobalContext gc = new GlobalContext();
                m_Timeout = gc != null && gc.SysTimeOut != 0 ? gc.SysTimeOut : 20; //登陆状态有效时间暂定为20分钟
                m_Timeout = m_Timeout < 20 ? 20 : m_Timeout;
            }
        }

        /// <summary>
        /// Decides whether the passport has a valid session. With an online record, it enforces the
        /// idle timeout and the cookie key check, then slides `LastTime` and may rotate the key.
        /// Without one, it tries an automatic login from the cookie key, whose last 12 characters
        /// carry the time the key was issued.
        /// </summary>
        public bool IsLogin(string passport)
        {
            GetSiteTimeOut();
            // An empty argument means the current request: the passport is read from the passport
            // cookie.
            passport = GetPassport(passport);
            if (string.IsNullOrEmpty(passport))
            {
                return false;
            }

            User user = UserManageStorageProvider.GetOnLineUser(passport);
            if (null != user)
            {
                //如果许久没有操作,自动下线操作
                DateTime dtNow = DateTime.Now;
                DateTime dtLast = DateHelper.GetDateFromLong(user.LastTime);
                TimeSpan ts = dtNow - dtLast;
                // With a 20-minute timeout, a request 25 minutes after the last recorded activity
                // removes the online record and fails, so the next call falls through to the
                // cookie-based branch.
                if (m_Timeout < ts.TotalMinutes)
                {
                    UserManageStorageProvider.RemoveOnLine(passport);
                    return false;
                }

                string cookies = PluginManager.GetCookies();
                string dynamicKey = CookieHelper.GetCookieFrom(cookies, CommonConfig.SYS_PASSPORT_DYNKEY);
                // A request without a dynamic-key cookie is never treated as logged in, even when
                // the online record is still fresh.
                if (string.IsNullOrEmpty(dynamicKey))
                {
                    return false;
                }

                // The comparison ignores case. A key that differs from the online record still
                // passes if it equals this passport's `m_loginCache` entry; with no entry, or a
                // different one, it is rejected.
                if (!string.IsNullOrEmpty(dynamicKey) && dynamicKey.ToUpper() != user.DynamicKey.ToUpper())
                {
                    lock (m_lock)
                    {
                        if (m_loginCache.ContainsKey(passport))
                        {
                            if (dynamicKey.ToUpper() != m_loginCache[passport].ToUpper())
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // Writing the current time back into the online record on each successful check
                // slides the idle window forward.
                user.LastTime = DateHelper.GetLongFromDate(dtNow);
                UserManageStorageProvider.AddOnLine(passport, user);

                // The idle time `ts` was measured before `LastTime` was refreshed. With a
                // 20-minute timeout, the renew interval is 4 minutes: a request 5 minutes after
                // the previous one issues a new key, and a request after 3 minutes does not.
                double renewInterval = m_Timeout / 5.0;
                double idleMinutes = ts.TotalSeconds / 60;
                if (renewInterval < idleMinutes)
                {
                    // Key layout: 8 characters of an MD5 of random hex, then the current time as
                    // 12 digits "yyMMddHHmmss", 20 characters in all. The cookie branch below
                    // reads the time back from the last 12 characters.
                    user.DynamicKey = SecurityHelper.GetMD5(GetRandomHex(32)).Substring(0, 8) + dtNow.ToString("yyMMddHHmmss");
                    UserManageStorageProvider.AddOnLine(passport, user);

                    UserManageProvider manage = new UserManageProvider();
                    // Saving the rotated key and time to the database lets a later `Login` call
                    // with this key (the automatic-login path) find a match after the online
                    // record has gone.
                    manage.UpdateDynKey(user, "DynamicKey", "LastTime");
                    lock (m_lock)
                    {
                        m_loginCache[passport] = user.DynamicKey;
                    }
                    Dictionary<string, string> m_login_cookies = new Dictionary<string, string>();
                    m_login_cookies.Add(CommonConfig.SYS_PASSPORT, passport);
                    m_login_cookies.Add(CommonConfig.SYS_PASSPORT_DYNKEY, user.DynamicKey);
                    // Sends both cookies again so the browser carries the rotated key; the
                    // lifetime argument is `1440 * 365` = 525600.
                    PluginManager.SetCookies(m_login_cookies, 1440 * 365);
                }

                return true;
            }
            else
            {
                // No online record exists, which happens after a timeout removal or on a process
                // without the session. The cookie key itself decides whether to log in again.
                string cookies = PluginManager.GetCookies();
                string dynamicKey = CookieHelper.GetCookieFrom(cookies, CommonConfig.SYS_PASSPORT_DYNKEY);
                if (!string.IsNullOrEmpty(dynamicKey))
                {
                    try
                    {
                        int leg = dynamicKey.Length;
                        // Rebuilds the time from the key's last 12 characters as "20yy-MM-dd
                        // HH:mm:ss". A key shorter than 12 characters makes `Substring` throw, and
                        // the catch below returns false.
                        string str = string.Format(@"20{0}-{1}-{2} {3}:{4}:{5}",
                            dynamicKey.Substring(leg - 12, 2), dynamicKey.Substring(leg - 10, 2),
                            dynamicKey.Substring(leg - 8, 2), dynamicKey.Substring(leg - 6, 2),
                            dynamicKey.Substring(leg - 4, 2), dynamicKey.Substring(leg - 2, 2));

                        DateTime dtNow = DateTime.Now;
                        // When parsing fails, `TryParse` sets `dtNow` to `DateTime.MinValue`, so
                        // the elapsed time is huge and the timeout test below rejects the key.
                        DateTime.TryParse(str, out dtNow);
                        TimeSpan ts = DateTime.Now - dtNow;
                        // Inside the timeout, the cookie key is passed to `Login` as the password,
                        // and `Login` accepts it when it equals the `DynamicKey` stored in the
                        // database.
                        if (m_Timeout < ts.TotalMinutes)
                        {
                            return false;
                        }

                        //自动登陆
                        return null != this.Login(passport, dynamicKey);
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Authenticates either with the real password, which issues a new dynamic key, or with the
        /// stored dynamic key, which keeps the key and only refreshes `LastTime`. It returns the
        /// user, or null on empty input, an unknown or refused user, a mismatch, or any exception
        /// (which is logged).
        /// </summary>
        public User Login(string passport, string password)
        {
            try
            {
                passport = this.GetPassport(passport);
                if (string.IsNullOrEmpty(passport) || string.IsNullOrEmpty(password))
                {
                    return null;
                }

                UserManageProvider manage = new UserManageProvider();
                User user = manage.GetUser(passport);
                if (null != user && 2 != user.AuditType) // a forbidden user (AuditType 2) is refused
                {
                    // Stored hash format: MD5 of the first 28 characters of MD5(salt + password).
                    // `Regist` and `SendNewPwdToEmail` build it the same way, and the comparison
                    // ignores case.
                    string pwd = SecurityHelper.GetMD5(SecurityHelper.GetMD5(key + password).Substring(0, 28));
                    DateTime dt = DateTime.Now;
                    if (user.Password.ToUpper() == pwd.ToUpper())
                    {
                        // Every password login creates a new key, so older cookie keys stop
                        // matching the database.
                        user.DynamicKey = SecurityHelper.GetMD5(GetRandomHex(32)).Substring(0, 8) + dt.ToString("yyMMddHHmmss");
                        user.LastTime = DateHelper.GetLongFromDate(dt);
                        manage.UpdateDynKey(user, "DynamicKey", "LastTime");

                        // A user not yet online is stored through `SetOnLineUser` under
                        // `user.Name`, and this process records the new key in `m_loginCache`. A
                        // user already online has the record under the passport replaced, and
                        // `m_loginCache` is left as it was.
                        if (!UserManageStorageProvider.HasOnLine(passport))
                        {
                            UserManageStorageProvider.SetOnLineUser(user.Name, user);
                            lock (m_lock)
                            {
                                m_loginCache[passport] = user.DynamicKey;
                            }
                        }
                        else
                        {
                            UserManageStorageProvider.AddOnLine(passport, user);
                        }
                        return user;
                    }
                    else if (user.DynamicKey.ToUpper() == password.ToUpper())
                    {
                        // Dynamic-key branch, reached from `IsLogin`'s automatic login. The
                        // existing key is kept, so the browser's cookie stays valid; only
                        // `LastTime` is saved, and the key is recorded in `m_loginCache`.
                        user.LastTime = DateHelper.GetLongFromDate(dt);
                        manage.UpdateDynKey(user, "LastTime");
                        UserManageStorageProvider.SetOnLineUser(user.Name, user);
                        lock (m_lock)
                        {
                            m_loginCache[passport] = user.DynamicKey;
                        }
                        return user;
                    }
                }
            }
            catch (Exception ex)
            {
                ILog log = new LogManager();
                log.Append(string.Format("Login时出错了,错误:{0}", ex.Message),
                    LogLevel.Exception);
            }
            return null;
        }

        /// <summary>
        /// Returns a shortened JSON `AjaxResult`: code 1 with a welcome message on success, code 0
        /// with a reason otherwise. The checks run in a fixed order and the first failure wins:
        /// registration closed, per-email throttle, name rules, email rules, password rules, name
        /// taken, email taken, and no Guest role.
        /// </summary>
        public string Regist(string userName, string userEmail, string userPwd, string userPwd2)
        {
            GlobalContext gc = new GlobalContext();
            AjaxResult result = null;
            try
            {
                // Any non-empty `ForbidRegistWord` closes registration for everyone.
                if (!string.IsNullOrEmpty(gc.SysSetting.ForbidRegistWord)) //禁止注册
                {
                    result = new AjaxResult(0, @"注册功能被管理员临时关闭，请稍后再试^_^");
                    return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                }

                // Name and email are URL-decoded and lowercased, so uniqueness checks and storage
                // use lowercase. Passwords are decoded but keep their case.
                userName = string.IsNullOrEmpty(userName) ? string.Empty : UrlHelper.GetUrlDecode(userName).ToLower();
                userEmail = string.IsNullOrEmpty(userEmail) ? string.Empty : UrlHelper.GetUrlDecode(userEmail).ToLower();
                userPwd = string.IsNullOrEmpty(userPwd) ? string.Empty : UrlHelper.GetUrlDecode(userPwd);
                userPwd2 = string.IsNullOrEmpty(userPwd2) ? string.Empty : UrlHelper.GetUrlDecode(userPwd2);

                string s_massUse_email = userEmail.ToLower();
                DateTime dt_now = DateTime.Now;
                lock (m_lock)
                {
                    // Only emails with a recorded successful registration are throttled. Each
                    // later attempt restamps the time even when refused: an attempt 45 seconds
                    // after the stamp waits `Math.Ceiling(60 - 45)` = 15 seconds and starts a new
                    // 60-second window.
                    if (m_emailSManage.ContainsKey(s_massUse_email))
                    {
                        DateTime dt_last = m_emailSManage[s_massUse_email];
                        m_emailSManage[s_massUse_email] = dt_now;
                        TimeSpan ts = dt_now - dt_last;
                        if (60 > ts.TotalSeconds)
                        {
                            result = new AjaxResult(0, string.Format(@"操作速度过快，请等待{0}秒后重试。", Math.Ceiling(60 - ts.TotalSeconds).ToString()));
                            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
                        }
                    }
                }

                if (string.IsNullOrEmpty(userName))
                {
                    result = new AjaxResult(0, @"空的用户名是无法登录:(");
                }
                else if (RegexHelper.IsCNChar(userName))
                {
                    result = new AjaxResult(0, @"用户名含有中文字符兼容性会很差,请取消中文字符");
                }
                else if (-1 != userName.IndexOf(@"""") || -1 != userName.IndexOf("'"))
                {
                    result = new AjaxResult(0, @"用户名不可包含单引号和双引号,请取消中文字符");
                }
                else if (RegexHelper.IsContainSpecialChar(userName))
                {
                    result = new AjaxResult(0, @"用户名不能包含含有特殊符号,请取消中文字符");
                }
                else if (string.IsNullOrEmpty(userEmail))
                {
                    result = new AjaxResult(0, @"邮箱是一个必填项目喔:)");
                }
                else if (!RegexHelper.IsEmail(userEmail))
                {
                    result = new AjaxResult(0, @"输入的电子邮箱地址目前不是一个有效的邮箱地址");
                }
                else if (null == userPwd || 20 < userPwd.Length || 6 > userPwd.Length)
                {
                    // The accepted password lengths are 6 through 20 characters inclusive.
                    result = new AjaxResult(0, @"密码至少为7个字符以上，少于20个字符。");
                }
                else if (userPwd != userPwd2)
                {
                    result = new AjaxResult(0, @"您两次输入的密码不一致^_^");
                }
                else
                {
                    // Loads the shared user list on first use, so the name check below can run
                    // without a query per call.
                    if (null == m_allUserCache || 0 == m_allUserCache.Count)
                    {
                        GetAllUsers(string.Empty, false);
                    }

                    // When the master table returned no users, registration is refused with the
                    // limited-resources message.
                    if (0 != m_allUserCache.Count)
                    {
                        List<User> allusers = null;
                        // The cache holds only the "ByCache" entry, so the first entry found is
                        // the full user list.
                        foreach (KeyValuePair<string, List<User>> kv in m_allUserCache)
                        {
                            allusers = kv.Value;
                            break;
                        }
                        // Exact comparison against `Name`; `userName` was already lowercased
                        // above.
                        User finduser = allusers.Find(user => user.Name == userName);

                        if (null != finduser)
                        {
                            // A taken name with a non-empty `EmailKey` still has a pending
                            // activation, so the message points the owner to their inbox instead.
                            if (string.IsNullOrEmpty(finduser.EmailKey))
                            {
                                result = new AjaxResult(0, string.Format("用户名{0}已经被别人抢走啦", userName));
                            }
                            else
                            {
                                result = new AjaxResult(0, string.Format("用户名{0}已经被别人抢走啦，" +
                                    "不过用户名已绑定邮箱验证，若是你的邮箱请去收件箱请求验证吧", userName));
                            }
                        }
                        else
                        {
                            IORM orm = new ORMManager();
                            // Email uniqueness is checked against the master database, not the
                            // cache, so it also sees accounts still waiting for activation, which
                            // are not added to the cache.
                            int count = orm.FindCountBy<User>(DBSource.Master, Expression.WhereEqual(CommonConfig.SYS_DBFIELD_EMAIL, userEmail.ToLower()));
                            if (0 < count)
                            {
                                result = new AjaxResult(0, string.Format("邮箱{0}已经被注册啦", userEmail.ToLower()));
                            }
                            else
                            {
                                UserManageProvider manage = new UserManageProvider();
                                // New hashes are stored in uppercase; `Login` compares without
                                // regard to case.
                                string md5Password = SecurityHelper.GetMD5(SecurityHelper.GetMD5(key + userPwd).Substring(0, 28)).ToUpper();

                                // New accounts get the Guest role with the lowest id. Without any
                                // Guest role, the account is not created.
                                List<UserRole> roles = orm.FindBy<UserRole>(DBSource.Master,
                                    Expression.WhereEqual(CommonConfig.SYS_DBFIELD_NAME, "Guest"),
                                    Expression.OrderAsc(CommonConfig.SYS_DBFIELD_ID));

                                if (null == roles || 0 == roles.Count)
                                {
                                    result = new AjaxResult(0, "您的账户类型不正确，请联系管理员");
                                }
                                else
                                {
                                    string success_msg = @"恭喜您账户申请成功，快去登录吧，或者去登录冲冲话费吧~~^_^";
                                    int needVerify = 0;
                                    string md5Email = string.Empty;
                                    // `RegistType` 1 saves the account with `needVerify` set for
                                    // verification by an administrator. Type 2 requires email
                                    // activation. Any other value gives an immediately usable
                                    // account.
                                    if (1 == gc.SysSetting.RegistType)
                                    {
                                        success_msg = "恭喜您账户申请成功，后台验证账户";
                                        needVerify = 1;
                                    }

                                    if (2 == gc.SysSetting.RegistType)
                                    {
                                        success_msg = @"恭喜您账户申请成功，请前往您的邮箱收信箱获取邮件验证账户（邮件可能会直接跳到垃圾邮件箱，请注意查收）";
                                        // `md5Email` becomes the account's `EmailKey`, and
                                        // `MailActivate` later rebuilds the link key from it and
                                        // the lowercase name.
                                        md5Email = SecurityHelper.GetMD5(GetRandomHex(32).ToLower() + userEmail.ToLower());
                                        // The activation mail is sent asynchronously through the
                                        // delegate's `BeginInvoke` and may run before
                                        // `manage.Regist` saves the account. Failures inside the
                                        // mail method are only logged.
                                        new SendMailActivateHandle(SendMailActivate).BeginInvoke(userName, userEmail, SecurityHelper.GetMD5(md5Email + "ACTIVATION_SALT_PLACEHOLDER" + userName.ToLower()), null, null);
                                    }

                                    User newUser = null;
                                    // On success, `newUser` receives the created user through the
                                    // `ref` argument, and the cache append below uses it.
                                    bool ret_success = manage.Regist(userName, userEmail, md5Password, roles[0].Id, needVerify, md5Email, ref newUser);
                                    if (ret_success)
                                    {

                                        lock (m_lock)
                                        {
                                            // The throttle stamp is written only after a
                                            // successful registration; that is when this email
                                            // starts being throttled.
                                            m_emailSManage[s_massUse_email] = dt_now;
                                            // Accounts waiting for email activation stay out of
                                            // the cache until `MailActivate` adds them. Other new
                                            // users are appended directly, and the role-relation
                                            // cache is dropped so `GetUserRoleDiscount` reloads
                                            // it.
                                            if (string.IsNullOrEmpty(md5Email))
                                            {
                                                ReFreshAllUserCache(newUser);
                                                ReFreshAllRoleRightsRelationCache();
                                            }
                                        }

                                        result = new AjaxResult(1, success_msg);
                                    }
                                    else
                                    {
                                        result = new AjaxResult(0, "啊哦...注册失败，请联系管理员");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        result = new AjaxResult(0, @"目前用户资源有限，无法提供服务，请联系管理员");
                    }
                }
            }
            catch (Exception ex)
            {
                ILog log = new LogManager();
                log.Append(string.Format("Regist时出错了,错误:{0}", ex.Message),
                    LogLevel.Exception);
                result = new AjaxResult(0, @"出错了，啊哦...注册失败，请联系管理员");
            }
            return StringHelper.GetShort(ConvertHelper.GetJsonFromObject<AjaxResult>(result));
        }

        #region  邮箱验证相关
        /// <summary>
        /// Delegate type that lets `Regist` start `SendMailActivate` with `BeginInvoke` without
        /// waiting for SMTP.
        /// </summary>
        private delegate void SendMailActivateHandle(string userName, string email, string key);

        /// <summary>
        /// Sends the activation link. Mail settings come from `SysSetting` when its `EmailServer`
        /// is set; otherwise the built-in settings in `Context` are decrypted with `emailSysPwdKey`
        /// and then URL-decoded. It runs detached from the request, so exceptions are logged and
        /// swallowed.
        /// </summary>
        private void SendMailActivate(string name, string email, string keymd5)
        {
            try
            {
                GlobalContext gc = new GlobalContext();
                Context bc = new Context();

                string host = string.Empty;
                int port = 587;
                string emailPassport = string.Empty;
                string emailPwd = string.Empty;
                string emailSenderAdress = string.Empty;
                bool isSsl = true;
                if (null != gc.SysSetting && !string.IsNullOrEmpty(gc.SysSetting.EmailServer))
                {
                    host = gc.SysSetting.EmailServer;
                    port = gc.SysSetting.EmailServerPort;
                    emailPassport = gc.SysSetting.EmailPassport;
                    emailPwd = gc.SysSetting.EmailPassword;
                    emailSenderAdress = gc.SysSetting.EmailAdress;
                    isSsl = (1 == gc.SysSetting.EmailIsSsl);
                }
                else
                {
                    host = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(bc.SoftEmailServer, emailSysPwdKey));
                    port = bc.SoftEmailServerPort;
                    emailPassport = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(bc.SoftEmailPassport, emailSysPwdKey));
                    emailPwd = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(bc.SoftEmailPwd, emailSysPwdKey));
                    emailSenderAdress = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(bc.SoftEmailAdress, emailSysPwdKey));
                    isSsl = bc.SoftEmailIsSsl;
                }

                // The format string has only {0}, so the domain argument does not appear in the
                // title.
                string emailTitle = string.Format("{0}-账户激活邮件", gc.SysSetting.CompanyTitle, gc.SysDomain.ToLower());
                string emailContent = @"亲爱的用户：您在[{1}]的账户申请成功，用户名：{0}，" +
                                       "请于30分钟内点击该激活<a href='http://www.{2}{3}/?passport={0}{4}{6}' target='_blank'>url</a>实现邮箱验证功能，若30分钟内没有激活请重新申请账户，" +
                                       @"<a style='color:blue;' href='http://www.{2}{3}/?passport={0}{4}{6}' target='_blank'>http://www.{2}{3}/</a>。";

                // The link's passport value is the name, then the key, then the name length as two
                // digits: "alice" gives "…05". Argument {5}, the current seconds, is not used by
                // the template. `MailActivate` splits the value using those last two digits.
                emailContent = string.Format(emailContent, name, gc.SysSetting.CompanyTitle, gc.SysDomain, gc.SysRelativeUrl, keymd5, DateTime.Now.ToString("ss"),
                    1 == name.Length.ToString().Length ? "0" + name.Length.ToString() : name.Length.ToString());

                EmailHelper.SendEmail(
                    host,
                    port,
                    emailPassport,
                    emailPwd,
                    isSsl,
                    emailSenderAdress,
                    gc.SysDomain,
                    email,
                    "LorroDex",
                    emailTitle,
                    emailContent);
            }
            catch (Exception ex)
            {
                ILog log = new LogManager();
                log.Append(string.Format("发送邮箱验证时出错了,错误:{0}", ex.Message),
                    LogLevel.Exception);
            }
        }

        /// <summary>
        /// Reverses the link format from `SendMailActivate`. For "alice" + key + "05", the length 5
        /// takes "alice" as the passport and the characters between the name and the last two as
        /// the key. It returns the sign-in URL on success or when no activation is pending;
        /// otherwise it returns a message.
        /// </summary>
        public string MailActivate(string passport)
        {
            try
            {
                string timeInter = passport.Substring(passport.Length - 2, 2);
                int secondsInter = 0;
                // 解决 0- 9 时间规律有重复的情况
                if (timeInter[0] == '0')
                {
                    // A leading zero is dropped, and only the second digit is parsed as the name
                    // length.
                    int.TryParse(timeInter[1].ToString(), out secondsInter);
                }
                else
                {
                    int.TryParse(timeInter, out secondsInter);
                }

                // The key is lowercased so it can be compared with the recomputed MD5, whatever
                // case the link used.
                string key = string.IsNullOrEmpty(passport) ? string.Empty : passport.Substring(secondsInter, passport.Length - secondsInter - 2).ToLower();
                passport = string.IsNullOrEmpty(passport) ? string.Empty : passport.Substring(0, secondsInter).ToLower();
                UserManageProvider manage = new UserManageProvider();
                User user = manage.GetUser(passport);
                GlobalContext gc = new GlobalContext();
                if (null == user)
                {
                    return "您恶搞的吧？";
                }
                else
                {
                    // With no pending `EmailKey`, the link is not checked at all, and the caller
                    // is sent to sign in.
                    if (string.IsNullOrEmpty(user.EmailKey))
                    {
                        return "http://www." + gc.SysDomain + gc.SysRelativeUrl + "/passport/signin.aspx";
                    }
                    else
                    {
                        // Recomputes MD5(`EmailKey` + activation salt + lowercase name), the same
                        // formula `Regist` used to build the link, and requires an exact match
                        // with the lowercased key.
                        if (SecurityHelper.GetMD5(user.EmailKey.ToLower() + "ACTIVATION_SALT_PLACEHOLDER" + passport.ToLower()) != key.ToLower())
                        {
                            return "非法操作^_^";
                        }
                        else
                        {
                            // `LastTime` serves as the registration time here; links older than 30
                            // minutes expire.
                            DateTime regDate = DateHelper.GetDateFromLong(user.LastTime);

                            TimeSpan ts = DateTime.Now - regDate;
                            if (30 < ts.TotalMinutes)
                            {
                                // An expired link deletes the account only while `AuditType` is
                                // still 0, which frees the name and email for a new registration.
                                if (0 == user.AuditType)
                                {
                                    manage.DeleteUser(user);
                                }
                                return @"您所操作的链接已经过期，请重新操作！";
                            }

                            // On success, the newly activated user joins the shared cache and the
                            // role-relation cache is dropped, matching what `Regist` does for
                            // accounts that need no activation.
                            bool success = manage.UpdateAuditType(passport);
                            if (success)
                            {
                                ReFreshAllUserCache(user);
                                ReFreshAllRoleRightsRelationCache();
                                return "http://www." + gc.SysDomain + gc.SysRelativeUrl + "/passport/signin.aspx";
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached when `UpdateAuditType` fails or any exception is thrown, including one from
            // a null or too-short passport.
            return "亲~~您暂时无法访问链接！";
        }

        #endregion

        /// <summary>
        /// Ends the current session: it finds the user through `GetUser` (which runs `IsLogin`),
        /// removes the online record under `user.Name`, and saves an empty `DynamicKey`, so the
        /// cookie key no longer allows automatic login. When there is no logged-in user, the
        /// resulting exception is logged.
        /// </summary>
        public void Logout()
        {
            try
            {
                try
                {
                    UserManageProvider manage = new UserManageProvider();
                    User user = GetUser(string.Empty);
                    user.DynamicKey = string.Empty;
                    UserManageStorageProvider.RemoveOnLine(user.Name);
                    manage.UpdateDynKey(user, "DynamicKey");
                }
                catch (Exception ex)
                {
                    ILog log = new LogManager();
                    log.Append(string.Format("Logout时出错了,错误:{0}", ex.Message),
                        LogLevel.Exception);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves `IsNotify` for the logged-in user; text that is not numeric stores 0. Errors are
        /// logged under the label "SetOptimization".
        /// </summary>
        public void SetNotify(string notify)
        {
            try
            {
                try
                {
                    UserManageProvider manage = new UserManageProvider();
                    User user = GetUser(string.Empty);
                    int id = 0;
                    int.TryParse(notify, out id);
                    user.IsNotify = id;
                    manage.UpdateDynKey(user, "IsNotify");
                }
                catch (Exception ex)
                {
                    ILog log = new LogManager();
                    log.Append(string.Format("SetOptimization时出错了,错误:{0}", ex.Message),
                        LogLevel.Exception);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the online record only after a full `IsLogin` check. That check may move the
        /// idle window, rotate the key, rewrite cookies or log in again from the cookie. The shared
        /// user cache is also warmed first.
        /// </summary>
        public User GetUser(string passport)
        {
            if (null == m_allUserCache || 0 == m_allUserCache.Count)
            {
                GetAllUsers(string.Empty, false);
            }

            passport = GetPassport(passport);
            if (string.IsNullOrEmpty(passport))
            {
                return null;
            }

            bool isLogin = IsLogin(passport);
            if (!isLogin)
            {
                return null;
            }

            User user = UserManageStorageProvider.GetOnLineUser(passport);
            if (null == user)
            {
                return null;
            }
            return user;
        }

        public User GetUser()
        {
            return GetUser(string.Empty);
        }

        public bool IsLogin()
        {
            return IsLogin(string.Empty);
        }

        public User GetUserOnline()
        {
            return GetUserOnline(string.Empty);
        }

        /// <summary>
        /// Reads the online store directly, without the timeout, cookie-key or rotation checks that
        /// `GetUser` applies.
        /// </summary>
        public User GetUserOnline(string passport)
        {
            passport = GetPassport(passport);
            if (string.IsNullOrEmpty(passport))
            {
                return null;
            }

            User user = UserManageStorageProvider.GetOnLineUser(passport);
            if (null == user)
            {
                return null;
            }
            return user;
        }

        /// <summary>
        /// Also loads the timeout, so every public entry point that resolves a passport has
        /// `m_Timeout` set. A passport passed in is returned unchanged; the cookie is read only
        /// when the argument is empty.
        /// </summary>
        private string GetPassport(string passport)
        {
            GetSiteTimeOut();
            if (string.IsNullOrEmpty(passport))
            {
                string cookies = PluginManager.GetCookies();
                if (!string.IsNullOrEmpty(cookies))
                {
                    passport = CookieHelper.GetCookieFrom(cookies, CommonConfig.SYS_PASSPORT);
                }
            }
            return passport;
        }

        /// <summary>
        /// Resets the password when the given email, trimmed, matches `Email1` without regard to
        /// case. The new password is the first 6 characters of a lowercased MD5 of random hex, and
        /// its hash is saved before the mail is sent. An exception during sending therefore leaves
        /// the new password in place and returns the error message.
        /// </summary>
        public string SendNewPwdToEmail(string passport, string email)
        {
            string host = string.Empty;
            try
            {
                UserManageProvider manage = new UserManageProvider();
                User user = manage.GetUser(passport);

                if (null == user)
                {
                    return "此用户尚未注册";
                }

                if (user.Email1.ToLower() == email.Trim().ToLower())
                {
                    GlobalContext gc = new GlobalContext();
                    Context bc = new Context();

                    string newPwd = SecurityHelper.GetMD5(GetRandomHex(32)).ToLower().Substring(0, 6);
                    // Same two-step salted hash as `Login`; this one is stored without
                    // uppercasing, and `Login`'s case-insensitive comparison still matches it.
                    string md5Password = SecurityHelper.GetMD5(SecurityHelper.GetMD5(key + newPwd).Substring(0, 28));
                    user.Password = md5Password;
                    manage.UpdateDynKey(user, "Password");

                    int port = 587;
                    string emailPassport = string.Empty;
                    string emailPwd = string.Empty;
                    string emailSenderAdress = string.Empty;
                    bool isSsl = true;
                    if (null != gc.SysSetting && !string.IsNullOrEmpty(gc.SysSetting.EmailServer))
                    {
                        host = gc.SysSetting.EmailServer;
                        port = gc.SysSetting.EmailServerPort;
                        emailPassport = gc.SysSetting.EmailPassport;
                        emailPwd = gc.SysSetting.EmailPassword;
                        emailSenderAdress = gc.SysSetting.EmailAdress;
                        isSsl = (1 == gc.SysSetting.EmailIsSsl);
                    }
                    else
                    {
                        host = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(bc.SoftEmailServer, emailSysPwdKey));
                        port = bc.SoftEmailServerPort;
                        emailPassport = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(bc.SoftEmailPassport, emailSysPwdKey));
                        emailPwd = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(bc.SoftEmailPwd, emailSysPwdKey));
                        emailSenderAdress = UrlHelper.GetUrlDecode(SecurityHelper.Get3DESDecrypt(bc.SoftEmailAdress, emailSysPwdKey));
                        isSsl = bc.SoftEmailIsSsl;
                    }

                    string emailTitle = string.Format("{0}-密码重置申请成功", passport);
                    string emailContent = @"亲爱的用户：您在于<font color=""red"">{1}</font>进行密码重置申请，<br/>" +
                                           @"系统为您生成新的密码为:<font color=""red"">{2}</font><br/>您可以通过该密码登陆" +
                                           @"{3}。<br/>" +
                                           @"请成功登录后修改密码。<br/><br/>此致<br/><br/>敬礼！<br/><br/>" +
                                           @"{4}<br/>";

                    string signinLink = string.Concat(@"<a href=""http://www.", gc.SysDomain,
                        @"/passport/Signin.aspx"">http://www.", gc.SysDomain, @"/passport/Signin.aspx</a>");
                    string siteLink = string.Concat(@"<a href=""http://www.", gc.SysDomain,
                        @"""><font color=""red"">www.", gc.SysDomain, @"</font></a>");

                    emailContent = string.Format(emailContent, passport, DateTime.Now.ToString(),
                        newPwd, signinLink, siteLink);

                    EmailHelper.SendEmail(
                        host,
                        port,
                        emailPassport,
                        emailPwd,
                        isSsl,
                        emailSenderAdress,
                        gc.SysDomain,
                        email,
                        "LorroDex",
                        emailTitle,
                        emailContent);

                    return string.Format("新的密码已经重置，邮件已经发送到{0}邮箱，请查收邮件。", email);
                }
                else
                {
                    return "不是此用户指定绑定的邮箱，请重新检查输入是否正确！";
                }
            }
            catch (Exception ex)
            {
                // `host` is declared outside the `try`, so the log line can name the SMTP server
                // that was being used when the error happened.
                string content = string.Format("SendNewPwdToEmail时调用SMTP:{0}出错了,错误:{1}", host, ex.Message);
                ILog log = new LogManager();
                log.Append(content, LogLevel.Exception);
                return @"出错了，涉及一些操作错误，请联系管理员";
            }
        }

        /// <summary>
        /// Saves `ExpertLevel` for the logged-in user. There is no catch here, so any exception,
        /// including one from a missing session, reaches the caller.
        /// </summary>
        public void SetUserExpertLevel(int val)
        {
            UserManageProvider manage = new UserManageProvider();
            User user = GetUser(string.Empty);
            user.ExpertLevel = val;
            manage.UpdateDynKey(user, "ExpertLevel");
        }

        #region 角色权限

        /// <summary>
        /// Loads all users with id &gt; 0 into the "ByCache" entry, or returns the list already
        /// there. `isAscOrder` is forced to false, so the order is always descending by `key`. Both
        /// parameters matter only on the load that fills the cache.
        /// </summary>
        private List<User> GetAllUsers(string key, bool isAscOrder)
        {
            isAscOrder = false;
            string hashKey = "ByCache";
            if (null == m_allUserCache)
            {
                m_allUserCache = new Dictionary<string, List<User>>();
            }

            if (m_allUserCache.ContainsKey(hashKey))
            {
                return m_allUserCache[hashKey];
            }
            else
            {
                IORM orm = new ORMManager();
                List<User> all_user = orm.FindBy<User>(DBSource.Master,
                    Expression.WhereGt(CommonConfig.SYS_DBFIELD_ID, 0),
                    isAscOrder ? Expression.OrderAsc(key) : Expression.OrderDesc(key));
                m_allUserCache.Add(hashKey, all_user);
                return all_user;
            }
        }

        /// <summary>
        /// Dropping the whole dictionary makes the next `GetUser` or `Regist` call reload every
        /// user from the database.
        /// </summary>
        private void ReFreshAllUserCache()
        {
            m_allUserCache = null;
        }

        /// <summary>
        /// Appends one user to the cached list under `m_lock`. When the cache is not loaded, it
        /// does nothing, because the next full load reads the user from the database anyway.
        /// </summary>
        private void ReFreshAllUserCache(User user)
        {
            lock (m_lock)
            {
                string hashKey = "ByCache";
                List<User> list = null;
                if (null != m_allUserCache && m_allUserCache.ContainsKey(hashKey))
                {
                    list = m_allUserCache[hashKey];
                }
                if (null == list)
                {
                    return;
                }
                list.Add(user);
                m_allUserCache[hashKey] = list;
            }
        }

        /// <summary>
        /// All user-to-role relations from the master database, shared by every instance. Null
        /// means not loaded.
        /// </summary>
        private static List<UserRoleRelation> m_masterAllRelationRole = null;

        /// <summary>
        /// Loads the relations once, ordered by ascending id; they are reloaded only after
        /// `ReFreshAllRoleRightsRelationCache` resets them to null.
        /// </summary>
        private void SetAllRoleRightsRelationCache()
        {
            if (null == m_masterAllRelationRole)
            {
                IORM orm = new ORMManager();
                m_masterAllRelationRole = orm.FindBy<UserRoleRelation>(DBSource.Master,
                    Expression.WhereGt(CommonConfig.SYS_DBFIELD_ID, 0), Expression.OrderAsc(CommonConfig.SYS_DBFIELD_ID));
            }
        }

        private void ReFreshAllRoleRightsRelationCache()
        {
            if (null != m_masterAllRelationRole)
            {
                m_masterAllRelationRole = null;
            }
        }

        /// <summary>
        /// Returns [role name, discount, description] for the user's first relation. A user without
        /// a relation queries role id 0, and when no role row is found, it returns ["", "-1", ""].
        /// </summary>
        public string[] GetUserRoleDiscount(int userId)
        {
            SetAllRoleRightsRelationCache();
            IORM orm = new ORMManager();
            UserRoleRelation masterRelation = (0 == m_masterAllRelationRole.Count ? null :
                m_masterAllRelationRole.Find(relation => relation.UserId == userId));

            List<UserRole> roles = orm.FindBy<UserRole>(DBSource.Master,
                Expression.WhereEqual(CommonConfig.SYS_DBFIELD_ID, (null == masterRelation ? 0 : masterRelation.RoleId)),
                 Expression.OrderAsc(CommonConfig.SYS_DBFIELD_ID));

            if (null != roles && 0 != roles.Count)
            {
                return new string[] { roles[0].Name, (null != roles && 0 != roles.Count ? roles[0].Discount.ToString() : @"-1"), roles[0].Desc };
            }
            return new string[] { string.Empty, @"-1", string.Empty };
        }

        #endregion


        /// <summary>
        /// 任意制定角色和权限过滤TAG
        /// </summary>
        /// <param name="pluginName"></param>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public Any.Com.UserRoleNode GetRoleRights(string pluginName, string methodName)
        {
            // Rights lookup is handed to `UserRoleStorageProvider` unchanged.
            return UserRoleStorageProvider.GetRoleRights(pluginName, methodName);
        }

        #endregion

        #region IPlugin 成员

        /// <summary>
        /// Plugin identifier, "Com_User", the same name used in `Install`'s error message.
        /// </summary>
        public string Name
        {
            get
            {
                return @"Com_User";
            }
        }

        /// <summary>
        /// Applies the schema and data migration for the given version string inside a transaction
        /// on the master database. On failure it logs the error and throws a new exception carrying
        /// the message. Any other version string does nothing.
        /// </summary>
        public void Update(string version)
        {
            switch (version)
            {
                case @"1.0.0.1":
                    try
                    {
                        IORMSession os = new ORMSessionManager();
                        os.BeginTransaction();

                        os.ExecuteSql(new Any.Model.Wallet().ToCreateString());
                        os.ExecuteSql(new Any.Model.PayHistory().ToCreateString());
                        os.UpdateTable<Any.Model.User>(@"1.0.0.0", @"1.0.0.1");
                        os.UpdateTable<Any.Model.UserRole>(@"1.0.0.0", @"1.0.0.1");
                        // All role discounts are set to 100. The default Admin, User and Guest
                        // roles (ids 1, 2 and 3, discount 100) are then added only when no role
                        // with that name exists, so running this again creates no duplicates.
                        os.UpdateBy<Any.Model.UserRole>(new SetNode("Discount = '100'"), Expression.WhereGt("id", 0));

                        IORM iorm_testCount = new ORMManager();
                        // The existence counts go through a separate `ORMManager` on the master
                        // database, not through the open session.
                        int count_admin = iorm_testCount.FindCountBy<Any.Model.UserRole>(DBSource.Master, Expression.WhereEqual("name", "Admin"));
                        if (0 >= count_admin)
                        {
                            os.Save<Any.Model.UserRole>(new Any.Model.UserRole(1, "Admin", "Admin", 100));
                        }

                        int count_user = iorm_testCount.FindCountBy<Any.Model.UserRole>(DBSource.Master, Expression.WhereEqual("name", "User"));
                        if (0 >= count_user)
                        {
                            os.Save<Any.Model.UserRole>(new Any.Model.UserRole(2, "User", "User", 100));
                        }

                        int count_guest = iorm_testCount.FindCountBy<Any.Model.UserRole>(DBSource.Master, Expression.WhereEqual("name", "Guest"));
                        if (0 >= count_guest)
                        {
                            os.Save<Any.Model.UserRole>(new Any.Model.UserRole(3, "Guest", "Guest", 100));
                        }

                        os.CommitTransaction(DBSource.Master);
                    }
                    catch (Exception ex)
                    {
                        string errorMsg = string.Format(
                             "Update <version>{0}数据更新时出错了,系统提示:{1}",
                             version, ex.Message);
                        ILog log_error = new LogManager();
                        log_error.Append(errorMsg, LogLevel.Exception);
                        throw new Exception(errorMsg);
                    }
                    break;
                case @"1.0.0.0":

                    try
                    {
                        IORMSession os = new ORMSessionManager();
                        os.BeginTransaction();
                        os.UpdateTable<Any.Model.User>(@"1.0.0.0", @"1.0.0.0");

                        os.UpdateBy<Any.Model.User>(new SetNode("discount = '100'"), Expression.WhereGt("id", 0));

                        // Both updates target id 1 within the same transaction, so the second
                        // leaves that role's discount at 89.
                        os.UpdateBy<Any.Model.UserRole>(new SetNode("Discount = '98'"), Expression.WhereEqual("id", 1));
                        os.UpdateBy<Any.Model.UserRole>(new SetNode("Discount = '89'"), Expression.WhereEqual("id", 1));



                        // manage right setting modify
                        os.UpdateBy<Any.Model.UserRoleRights>(new SetNode("PluginName = PluginName"),
                            Expression.WhereEqual("id", 10));
                        os.UpdateBy<Any.Model.UserRoleRights>(new SetNode("PluginName = PluginName"),
                            Expression.WhereEqual("id", 35));

                        os.UpdateBy<Any.Model.UserRoleRights>(new SetNode("MethodName = MethodName"),
                            Expression.WhereEqual("id", 19));

                        os.UpdateBy<Any.Model.UserRoleRights>(new SetNode("MethodName = 'SetRegChubuTable'"),
                            Expression.WhereEqual("id", 20));
                        os.UpdateBy<Any.Model.UserRoleRights>(new SetNode("MethodName = 'SetRegChubuTable'"),
                            Expression.WhereEqual("id", 12));
                        os.UpdateBy<Any.Model.UserRoleRights>(new SetNode("MethodName = 'SetRegChubuTable'"),
                            Expression.WhereEqual("id", 44));

                        os.CommitTransaction(DBSource.Master);
                    }
                    catch (Exception ex)
                    {
                        string errorMsg = string.Format(
                             "Update <version>{0}数据更新时出错了,系统提示:{1}",
                             version, ex.Message);
                        ILog log_error = new LogManager();
                        log_error.Append(errorMsg, LogLevel.Exception);
                        throw new Exception(errorMsg);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates the six user and role tables in a single master transaction. Any failure is
        /// rethrown as a new exception whose message includes the cause.
        /// </summary>
        public void Install()
        {
            try
            {
                IORMSession masterOs = new ORMSessionManager();
                masterOs.BeginTransaction();
                masterOs.ExecuteSql(new Any.Model.User().ToCreateString());
                masterOs.ExecuteSql(new Any.Model.UserDetail().ToCreateString());
                masterOs.ExecuteSql(new Any.Model.UserRole().ToCreateString());
                masterOs.ExecuteSql(new Any.Model.UserRoleRelation().ToCreateString());
                masterOs.ExecuteSql(new Any.Model.UserRoleRightsReg().ToCreateString());
                masterOs.ExecuteSql(new Any.Model.UserRoleRights().ToCreateString());
                masterOs.CommitTransaction(DBSource.Master);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Unable to execute db operate on Com_User,detail:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Nothing is dropped on uninstall; the tables and data stay in place.
        /// </summary>
        public void Uninstall()
        {
        }

        #endregion
    }
}
