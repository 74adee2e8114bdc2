using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// 当前已登录的用户信息，该类是登录之后程序创建，为静态类，全局有效。
    /// The members of View.Home.Specific.LoginStoring, plus the account kind and the module
    /// authorities of a sub account.
    /// </summary>
    public static class LoginStoring
    {
        public static bool HasLoginInfo { get; private set; }

        public static bool IsLoginSuccess { get; private set; }

        public static string InputName { get; private set; }

        public static string LoginName { get; private set; }

        private static string _loginPassword;

        public static string ComName { get; private set; }

        public static long UserId { get; private set; }

        public static string UserIdEnc { get; private set; }

        public static long MemberId { get; private set; }

        public static string Token { get; private set; }

        /// <summary>
        /// 是否为子账号
        /// </summary>
        public static bool IsSubAccount { get; private set; }

        /// <summary>
        /// 是否为子账号所属的主账号
        /// </summary>
        public static bool IsVipSubAccount { get; private set; }

        /// <summary>
        /// The main account's login name: the own login name for a main account.
        /// </summary>
        public static string MainLoginName { get; private set; }

        /// <summary>
        /// Null for a main account (every module allowed); a sub account's module authorities
        /// otherwise, empty when they could not be read.
        /// </summary>
        public static List<ModuleAuthorityInfo> ModuleAuthorityInfos { get; private set; }

        /// <summary>
        /// Set when the user went back to the login window from a signed-in session.
        /// </summary>
        public static bool IsLogout { get; set; }

        /// <summary>
        /// The login name signed in before the last Login.
        /// </summary>
        public static string LastLoginName { get; private set; }

        public static QuabevoOurInfo RegisteredOutInfo { get; private set; }

        private static ComStatus _comStatus;

        /// <summary>
        /// The company status of the signed-in account, as Login stored it or a later response set it.
        /// </summary>
        public static ComStatus ComStatus
        {
            get { return _comStatus; }
            set { _comStatus = value; }
        }

        public static void Init(LoginInfo info)
        {
            if (info == null)
            {
                HasLoginInfo = false;
                return;
            }
            HasLoginInfo = true;

            UserId = info.UserId;
            UserIdEnc = info.UserIdEnc;
            MemberId = info.MemberId;
            InputName = info.InputName;
            LoginName = info.LoginName;
            _loginPassword = info.Pwd;
            Token = info.Token;
            ComName = info.ComName;
            IsSubAccount = info.IsSubAccount;
            IsVipSubAccount = info.IsVipSubAccount;

            // The app-server requests are signed with the signed-in account.
            QuabevoAppSeverRequestBuilderWithOption.UserIdEnc = info.UserIdEnc;
            QuabevoAppSeverRequestBuilderWithOption.Token = info.Token;
        }

        public static void Login(LoginInfo info, string strComStatus, QuabevoOurInfo ourInfo)
        {
            LastLoginName = LoginName;
            Init(info);


            if (!string.IsNullOrWhiteSpace(strComStatus))
            {
                if (!Enum.TryParse(strComStatus, out _comStatus))
                {
                    throw new Exception("ComStatus is wrong");
                }
            }
            RegisteredOutInfo = ourInfo;

            MainLoginName = LoginName;
            ModuleAuthorityInfos = null;
            if (IsSubAccount)
            {
                var response = QuabevoChildAccountRequestInfo.GetAuthority(UserIdEnc);
                var authority = response == null ? null : response.Info;
                ModuleAuthorityInfos = (authority == null ? null : authority.ModuleAuthorityInfos) ?? new List<ModuleAuthorityInfo>();
                if (authority != null && authority.AuthorityPeriodInfo != null && !string.IsNullOrEmpty(authority.AuthorityPeriodInfo.MainLoginName))
                {
                    MainLoginName = authority.AuthorityPeriodInfo.MainLoginName;
                }
            }

            IsLoginSuccess = true;
        }
        /// <summary>
        /// user logout
        /// </summary>
        public static void Logout()
        {
            IsLoginSuccess = false;
            MemberId = 0;
            UserId = 0;
        }

        public static string CustomMd5(string str)
        {
            var md5Bytes = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(str));
            var sb = new StringBuilder();
            foreach (var b in md5Bytes)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static string CreateUrlWithLogon(string url)
        {
            string strTemp = string.Format("{0}##{1}##{2}", LoginName, url, "quabevo");
            string strtoken = string.Format("{0}{1}",
                        SOACaller20.Create64Token(Encoding.UTF8.GetBytes(CustomMd5(strTemp))),
                        _loginPassword);
            string strContent = string.Format("username={0}&sucurl={1}&tab={2}&token={3}", LoginName, url, "quabevo", strtoken);

            return string.Format("http://cd.vendor.example/client/logon?{0}", strContent);
        }
    }
}
