/*
 * Runs before a marked method: Execute returns true at once when a login already succeeded, and
 * otherwise shows the login dialog and returns its result.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Home;
using Caliburn.Micro;

namespace Quabevo.View.Home.Specific
{
    /// <summary>
    /// 方法执行前的预检验。用于登陆验证：已登录时直接执行，否则先弹出登录窗口，登录成功才执行。
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class LoginAuthorAttribute : System.Attribute, IPreProcessor
    {
        public bool Execute()
        {
            if (LoginStoring.IsLoginSuccess)
                return true;
            // Only a dialog result that ToBool reads as true counts as a successful login.
            return ViewManager.ShowDialog<ILoginViewModel>().ToBool();
        }
    }
}
