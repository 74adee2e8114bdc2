/*
 * Attribute that runs a login check before a method: Execute returns true at once when
 * LoginStoring reports a successful login.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Service;
using Quabevo.View.Interface.Home;
using Quabevo.Shell.Interface.ViewModels;
using Caliburn.Micro;
namespace Quabevo.Module.Home.Specific
{
    /// <summary>
    /// 方法执行前的预检验。用于登陆验证。
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class LoginAuthorAttribute : System.Attribute, IPreProcessor
    {
        #region IPreProcessor Members

        public bool Execute()
        {
            if (LoginStoring.IsLoginSuccess)
                return true;
             // Otherwise the login dialog is shown, and its result, converted with ToBool, is
             // returned.
             return ViewManager.ShowDialog<ILoginViewModel>().ToBool();
        }

        #endregion
    }
}
