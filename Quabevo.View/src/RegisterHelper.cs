/*
 * Opens the registration web page with the client id encoded into a token in the query. It then
 * polls from a thread-pool timer until a registration status request returns credentials, and logs
 * in with them. Polling starts at once, repeats every 30 seconds, and stops once LoginStoring
 * reports a successful login or an hour has passed since Register. _timerLock guards creating and
 * disposing the one shared timer, so a second Register call replaces the earlier poll.
 */
using System;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Service;
using Quabevo.Data.Entity.QuabevoInfo.LoginInfo;
using System.Windows;
using System.Text;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.Container;
using Quabevo.View.Interface.Home;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.Home.Specific;
using Quabevo.Core.Infrastructure.Extensions;
using LoginStoring = Quabevo.Data.Service.LoginStoring;
using JsonConvertHelper = Quabevo.Core.Common.SOACaller.JsonConvertHelper;

namespace Quabevo.View
{
    /// <summary>
    /// 商家版注册,创建账号,为外商版帐户添加会员功能
    /// </summary>
    public class RegisterHelper
    {
        /// <summary>
        /// One hour is 3,600,000 ms, compared against a difference of Environment.TickCount values.
        /// </summary>
        static private readonly double _thickThreshold=TimeSpan.FromHours(1).TotalMilliseconds;
        static private System.Threading.Timer _timer;
        /// <summary>
        /// TickCount at the latest Register call, stored as a double.
        /// </summary>
        static private double _beginTick;
        static private readonly object _timerLock = new object();
        private RegisterHelper()
        {
        }

        public static void Register(System.Windows.Window ownerWin)
        {
            var ourinfo = new QuabevoOurInfo();
            ourinfo.ClientId = SOAHelper.ClientId;
            var json = JsonConvertHelper.SerializeObject(ourinfo);
            var token = SOACaller20.Create64Token(Encoding.UTF8.GetBytes(json));
            var url = string.Format("http://www.quabevo.com/reg/client?url={0}", token);
            HttpHelper.OpenUrl(url);

            lock (_timerLock)
            {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
            // Set before the timer starts, so the first immediate check sees the value for this
            // call.
            _beginTick = Environment.TickCount;

            // The owner window is the timer state, handed to CheckIsRegisted and later to
            // AfterLogin as a Window.
            _timer = new System.Threading.Timer(CheckIsRegisted, ownerWin, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(30));
            }
        }

        private static void CheckIsRegisted(object obj)
        {
            // Example: Register at tick 1,000,000 and a check at 4,700,000 gives 3,700,000 >
            // 3,600,000, so polling stops.
            var timedOut = Environment.TickCount - _beginTick > _thickThreshold;
            if (LoginStoring.IsLoginSuccess || timedOut)
            {
                lock (_timerLock)
                {
                    // Null check because Register or an earlier callback may already have disposed
                    // the timer.
                    if (_timer != null)
                    {
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                return;
            }

            var info = QuabevoRegistStatusRequestInfo.New().Request<QuabevoRegistResult>();

            // Any error or a missing name or password means registration is not finished; the next
            // tick asks again.
            if (info == null || info.Errors.IsNotNullOrEmpty() || info.BusinessError.IsNotNullOrEmpty() ||
                info.LoginName.IsNullOrEmpty() || info.Password.IsNullOrEmpty())
            {
                return;
            }

            // 正在登录
            ClassFactory.GetInstance<ILoginViewModel>().SetLoginStatus(LoginStatusEnum.LoggingIn.ToString());

            // The login request runs on its own task so the timer callback returns at once.
            WpfTask.FactoryStartNew(() =>
            {
                var token = SOACaller20.CreateToken(CoFuncHelper.SOAPrivateKey, info.LoginName);

                var result = QuabevoProxyLoginRequestInfo.New(SOAHelper.ClientId, token, info.LoginName, info.Password,false,"0").Request<QuabevoProxyLoginResponeInfo>();

                // A null response passes a null login entity to AfterLogin.
                var loginEntity = result == null ? null : result.LoginResult;

                UIThread.Invoke(() =>
                {
                    LoginHelper.AfterLogin(info.LoginName, info.Password, false, false, loginEntity, obj as Window);
                });
            });
        }
       
    }
}
