/*
 * Holds the signed-in user's session in static properties that any code can read after login.
 * Login copies the user fields through Init, parses the optional company status and marks the
 * session successful. Logout clears only the success flag and the two ids. CreateUrlWithLogon uses
 * the stored login name and password to build a signed logon address for a given target page.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity;
using System;
using System.Text;

namespace Quabevo.View.Home.Specific
{
    /// <summary>
    /// 当前已登录的用户信息，该类是登录之后程序创建，为静态类，全局有效。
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

        public static long MemberId { get; private set; }

        public static string Token { get; private set; }

        public static QuabevoInfo.QuabevoOurInfo RegisteredOutInfo { get; private set; }

        private static QuabevoInfo.ComStatus _comStatus;

        public static void Init(LoginInfo info)
        {
            // On null, only HasLoginInfo is cleared; values from an earlier call stay in place.
            if (info == null)
            {
                HasLoginInfo = false;
                return;
            }
            HasLoginInfo = true;

            UserId = info.UserId;
            MemberId = info.MemberId;
            InputName = info.InputName;
            LoginName = info.LoginName;
            _loginPassword = info.Pwd;
            Token = info.Token;
            ComName = info.ComName;
        }

        public static void Login(LoginInfo info, string strComStatus, QuabevoInfo.QuabevoOurInfo ourInfo)
        {
            Init(info);


            // A blank status leaves _comStatus as it was. A value that is not an enum member name
            // or number throws after Init has already stored the user fields, but before
            // RegisteredOutInfo and IsLoginSuccess are set.
            if (!string.IsNullOrWhiteSpace(strComStatus))
            {
                if (!Enum.TryParse(strComStatus, out _comStatus))
                {
                    throw new Exception("ComStatus is wrong");
                }
            }
            RegisteredOutInfo = ourInfo;

            // This is set even when info was null, so check HasLoginInfo as well.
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


        public static string CreateUrlWithLogon(string url)
        {
            // The token is the Create64Token result over the UTF-8 bytes of CustomMd5 applied to
            // "LoginName##url##quabevo", with the stored password appended after it.
            string strTemp = string.Format("{0}##{1}##{2}", LoginName, url, "quabevo");
            string strtoken = string.Format("{0}{1}",
                        SOACaller20.Create64Token(Encoding.UTF8.GetBytes(CoFuncHelper.CustomMd5(strTemp))),
                        _loginPassword);
            string strContent = string.Format("username={0}&sucurl={1}&tab={2}&token={3}", LoginName, url, "quabevo", strtoken);

            return string.Format("http://cd.vendor.example/client/logon?{0}", strContent);
        }
    }
}
