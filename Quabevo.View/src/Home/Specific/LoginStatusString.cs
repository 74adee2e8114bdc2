/*
 * Holds the fixed login-state names as static strings; the private constructor blocks instances,
 * so the values are reached only through the class.
 */
namespace Quabevo.View.Home.Specific
{
    /// <summary>
    /// 登录状态标识
    /// </summary>
    public class LoginStatusString
    {
        private LoginStatusString()
        {
        }

        public static readonly string Unlogin = "Unlogin";
        public static readonly string LoginInfo = "LoginInfo";
        public static readonly string LoginInfoChecking = "LoginInfoChecking";
        public static readonly string LoginInfoNotAcpt = "LoginInfoNotAcpt";
        public static readonly string LoginNoInfo = "LoginNoInfo";
    }
}
