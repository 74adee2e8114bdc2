using System;

namespace SylaRio
{
    /// <summary>
    /// Holds logon details including the password and remember/auto-logon flags; the uninstall path
    /// in Main never reads it.
    /// </summary>
    public class LogonInfo
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public virtual System.Nullable<long> memberId { get; set; }

        /// <summary>
        /// 登录名
        /// </summary>
        public virtual System.Nullable<long> userId { get; set; }

        /// <summary>
        /// 客户端标识符
        /// </summary>
        public virtual string clientGuid { get; set; }
     
        /// <summary>
        /// 昵称
        /// </summary>
        public virtual string logonUserName { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        public virtual string email { get; set; }

        /// <summary>
        /// 登录密码
        /// </summary>
        public virtual string logonPassword { get; set; }

        /// <summary>
        /// 是否记住密码
        /// </summary>
        public virtual bool IsRememberLogon { get; set; }

        /// <summary>
        /// 是否自动登录
        /// </summary>
        public virtual bool IsAutoLogon { get; set; }
    }

}
