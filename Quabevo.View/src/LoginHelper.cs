/*
 * Handles signing in, signing out and the login window for the client. AutoLogin and
 * ForceAutoLogin read the stored login info and send a token login request. The response goes to
 * AfterLogin on the UI thread, which saves the account, updates the caches and shell, and reloads
 * the opened modules. A single static login view model is shared by all these paths;
 * ShowLoginByLogout replaces it with a fresh instance. Logout runs before the login window is
 * shown again.
 */
using System;
using System.Linq;
using System.Windows;
using Autofac;
using Caliburn.Micro;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Entity.QuabevoInfo.LoginInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Login.Specific;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Home.Specific;
using Quabevo.View.Home.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.InquiryAndQuotation;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Interface.WarehouseBill;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View
{
    /// <summary>
    /// 登录操作辅助代码
    /// </summary>
    public class LoginHelper
    {
        /// <summary>
        /// Signs out and shows the status (network error, account deleted or disabled) in the
        /// login window, opening it when it is not open.
        /// </summary>
        public static void ShowErrorInLoginWin(LoginStatusEnum status)
        {
            // Signing out comes before the status is set. The dialog opens only when the window is
            // not active, so a window that is already open just shows the new status.
            Logout();
            _loginViewModel.SetLoginStatus(status.ToString());
            if (!_loginViewModel.IsActive)
            {
                ViewManager.ShowDialog(_loginViewModel);
            }
        }

        /// <summary>
        /// The login window shared by every method here. It is resolved when the class is first
        /// used and replaced in ShowLoginByLogout, so later calls such as AfterLogin's close step
        /// act on whichever instance is current.
        /// </summary>
        private static ILoginViewModel _loginViewModel = ClassFactory.GetInstance<ILoginViewModel>();

        public static void ShowLoginByLogout()
        {
            Logout();

            //先关闭原来的登录窗口，再重新生成一个。
            //目的是为了解决，因账号或者密码异常或者网络异常导致的重新登录窗口异常。
            //登录窗口要执行Reset操作。
            if(_loginViewModel.IsActive)
            {
                _loginViewModel.TryClose();
            }

            // The replacement must happen before ShowDialog, so the window shown is the freshly
            // resolved one rather than the closed one.
            _loginViewModel = ClassFactory.GetInstance<ILoginViewModel>();

            //重新弹出登录对话框。
            ViewManager.ShowDialog(_loginViewModel);
        }

        /// <summary>
        /// Can be called from any thread. The error display is marshalled to the UI thread because
        /// it touches the login window.
        /// </summary>
        public static void SetNetError()
        {
            UIThread.Invoke(() => ShowErrorInLoginWin(LoginStatusEnum.NetworkError));
        }
        #region AutoLogin

        /// <summary>
        /// Every member is static, and the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private LoginHelper()
        {

        }

        /// <summary>
        /// Returns true only when the stored token still signs in and AfterLogin succeeds. A false
        /// result means the caller must fall back to the login window.
        /// </summary>
        public static bool AutoLogin(Window ownerWin)
        {
            bool lastLogin = true;
            var loginInfo = ClassFactory.GetInstance<ILoginInfoService>().GetLoginInfo();

            // Short-circuit evaluation keeps the name and token checks from running on a null
            // loginInfo. A missing name or token counts the same as no saved login.
            if (loginInfo == null || loginInfo.InputName.IsNullOrEmpty() || loginInfo.Token.IsNullOrEmpty())
            {
                lastLogin = false;
            }

            // A locked client asks for the password first; the unlock window signs in itself.
            if (lastLogin && loginInfo.HasLock)
            {
                UIThread.Invoke(() => CheckPassWordView.ShowLock(ownerWin));
                // Reads the shared flag after the lock window has been invoked, so the result
                // reflects whatever sign-in that window did.
                return LoginStoring.IsLoginSuccess;
            }

            if (lastLogin)
            {
                // The token request is keyed by the stored LoginName. InputName is used only
                // later, when the info is saved again in AfterLogin.
                var requestInfo = QuabevoProxyLoginWithTokenRequestInfo.New(SOAHelper.ClientId,
                    loginInfo.LoginName, loginInfo.Token, "0");
                var result = requestInfo.Request<QuabevoProxyLoginResponeInfo>();
                var loginEntity = result == null ? null : result.LoginResult;
                // Only a LoginStatus of exactly "1" counts as accepted. A null response and a null
                // LoginResult take the same path.
                if (loginEntity == null || loginEntity.LoginStatus != "1")
                {
                    //自动登录时，如果token验证发生了问题，就转入登录窗口登录。
                    return false;
                }

                // The UI-thread lambda writes this local, and its value is returned after
                // UIThread.Invoke.
                var isLogined = false;

                UIThread.Invoke(() =>
                {
                    // 登录的操作都在这里执行，由于可能弹窗，不能在异步线程执行
                    isLogined = AfterLogin(loginInfo.InputName, loginInfo.Pwd, loginInfo.HasLock, loginInfo.IsHuangYeUser, loginEntity, ownerWin);

                    // 弹出气泡
                    if (loginEntity.OnlineDeviceOverLimitlag)
                    {
                        // The balloon is attempted whenever the over-limit flag is set, whatever
                        // AfterLogin returned. The taskbar icon is looked up among the main
                        // window's visual children.
                        Quabevo.Core.WPF.Infrastructure.Controls.TaskbarIcon taskbarIcon = null;
                        LoginOnlineNotifyBalloon quoteNotifyBalloon = null;

                        UIThread.Invoke(() =>
                        {
                            // 创建任务栏
                            taskbarIcon = System.Windows.Application.Current.MainWindow.FindVisualChild<TaskbarIcon>();

                            quoteNotifyBalloon = new LoginOnlineNotifyBalloon();
                        });

                        // Any exception from showing the balloon is swallowed, so a notification
                        // failure never changes the login result.
                        try
                        {
                            taskbarIcon.ShowCustomBalloon(quoteNotifyBalloon, System.Windows.Controls.Primitives.PopupAnimation.Slide, null);
                        }
                        catch
                        {
                        }
                    }
                });

                // Reached only for a stored token that the server accepted.
                return isLogined;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 在没有本地登录信息的情况下，强制自动登录
        /// </summary>
        /// <param name="ownerWin"></param>
        public static void ForceAutoLogin(Window ownerWin)
        {
            // The request runs off the UI thread and only AfterLogin is marshalled back. Unlike
            // AutoLogin, only a null loginInfo is skipped. Name, token, lock and LoginStatus are
            // not checked here, and the response is passed on even when it is null, so
            // AfterLogin's error check decides the outcome. Nothing is returned to the caller.
            WpfTask.FactoryStartNew(() =>
                {
                    var loginInfo = ClassFactory.GetInstance<ILoginInfoService>().GetLoginInfo();
                    if (loginInfo == null)
                    {
                        return;
                    }
                    var requestInfo = QuabevoProxyLoginWithTokenRequestInfo.New(SOAHelper.ClientId,
                        loginInfo.LoginName, loginInfo.Token, "0");

                    var result = requestInfo.Request<QuabevoProxyLoginResponeInfo>();
                    var loginEntity = result == null ? null : result.LoginResult;
                    UIThread.Invoke(() => AfterLogin(loginInfo.InputName, loginInfo.Pwd, loginInfo.HasLock, loginInfo.IsHuangYeUser, loginEntity, ownerWin));
                });
        }



        /// <summary>
        /// 登录安币后续操作
        /// </summary>
        /// <param name="inputName"></param>
        /// <param name="passWord"></param>
        /// <param name="hasLock"></param>
        /// <param name="isHuangYeUser"></param>
        /// <param name="quabevoLoginInfo"></param>
        /// <param name="ownerWin"></param>
        public static bool AfterLogin(string inputName, string passWord, bool hasLock, bool isHuangYeUser, QuabevoProxyLoginInfoResult quabevoLoginInfo, Window ownerWin)
        {
            //异常检查
            if (QuabevoEntityErrorChecker.HasError(quabevoLoginInfo, ownerWin))
            {
                // Returning here comes before saving, caching and shell updates, so a rejected
                // login leaves the stored info and LoginStoring as they were.
                return false;
            }

            //转换
            var loginInfo = quabevoLoginInfo.ToDbLoginInfo(inputName, passWord, hasLock, quabevoLoginInfo.IsVipSubAccount, isHuangYeUser);

            //保存用户登录信息
            ClassFactory.GetInstance<ILoginInfoService>().Save(loginInfo);

            //存储，更新缓存
            LoginStoring.Login(loginInfo, quabevoLoginInfo.ComStatus, quabevoLoginInfo.QuabevoOurInfo);

            //如果绑定过设备ID，且本次登录账号与上次不同，建议重启
            if(LoginStoring.IsLogout && LoginStoring.LastLoginName != LoginStoring.LoginName)
            {
                // A failure to clear the last device is ignored, so the account-switch warning and
                // restart still happen.
                try
                {
                    Data.Entity.QuabevoRequestInfo.QuabevoLoginRequestInfo.ClearLastDevice(LoginStoring.UserIdEnc);
                }catch(Exception)
                { }
                //关闭登录窗口
                if (_loginViewModel.IsActive)
                {
                    // The flag is cleared before TryClose(true), so closing the login window here
                    // follows the path that does not exit the application.
                    _loginViewModel.ExitAppWhenClose = false;
                    _loginViewModel.TryClose(true);
                }
                //提示用户
                MessageDialogView.ShowWarning(System.Windows.Application.Current.MainWindow, "RestartAfterChangedAccount");
                //重启安币
                ClassFactory.GetInstance<IShellViewModel>().ReStart();
            }

            //登录成功后，
            QuabevoLoginLogRequestInfo.Log(quabevoLoginInfo.LoginName);

            // 跟 sparkle 交互
            ClassFactory.GetInstance<IShellViewModel>().UpdateLoginStatus(quabevoLoginInfo.ComStatus, quabevoLoginInfo.ComInfoFullStatus == "1");

            // The later steps assume LoginStoring already holds the new account. They must stay
            // after LoginStoring.Login.
            ClassFactory.GetInstance<IHomeViewModel>().LoadTodoData(true);

            // Offers the cloud backup when it is newer than the local data (checked now and every 20 minutes).
            CloundDataChecker.CheckLastUpdateTime();

            // Only modules that are already open are refreshed. Their data came from the previous
            // session, while unopened modules load on first use.
            ReLoadDataOfOpenedModule();
            ClassFactory.GetInstance<IHomeViewModel>().InitRecommendSuppler();

            TradeHttpHelper.SetUserInfo(LoginStoring.MainLoginName);
            //设置交易服务器报价更新频率
            ClassFactory.GetInstance<IQuotationListManagerViewModel>().ResetDownloadInterval(30);
            // The quote bills are downloaded at the interval the settings hold (30 minutes when unset).
            var quoteSetting = Quabevo.Core.ViewModelComponent.Special.AppSetting.LoadData();
            // A stored interval of 0 counts as unset. For example, 0 becomes 30 and is saved, so
            // the next load reads 30, while a stored 15 is passed on unchanged.
            if (quoteSetting.RequestQuoteInterval == 0)
            {
                quoteSetting.RequestQuoteInterval = 30;
                quoteSetting.SaveData();
            }
            ClassFactory.GetInstance<Quabevo.View.Interface.QuoteBill.IQuoteBillListManagerViewModel>().ResetDownloadInterval(quoteSetting.RequestQuoteInterval);

            //开始监督订单状态
            ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().StartMonitorOrderStatus();

            //重新获取消息总数
            ClassFactory.GetInstance<IShellViewModel>().InitMessagesCount();

            // The window is closed before the custom property check. If that check fails,
            // ShowLoginByLogout signs out and opens a new login window.
            if (_loginViewModel.IsActive)
            {
                _loginViewModel.ExitAppWhenClose = false;
                _loginViewModel.TryClose();
            }

            // 校验网站自定义属性信息
            CheckWebCustomPropAttribute checkWebCustomPro = new CheckWebCustomPropAttribute();
            // A failed check undoes the session through ShowLoginByLogout even though the account
            // info was already saved above.
            if (!checkWebCustomPro.Execute())
            {
                // 重新弹出登录对话框。
                ShowLoginByLogout();
                return false;
            }

            // 登录成功后 显示首页广告信息
            HomeAdView.Show();
            // True only when every step above passed. The home ad is shown only on this path.
            return true;
        }
        /// <summary>
        /// 登录成功后信息刷新
        /// </summary>
        private static void ReLoadDataOfOpenedModule()
        {
            //反射获取项目中所有可能的IXXXListManagerViewModel
            var listManagerViewModels = typeof(IPurchaseOrderBillListManagerViewModel).Assembly.GetTypes()
                .Where(r => typeof(IListManagerViewModel).IsAssignableFrom(r))
                .Where(r => r.IsInterface);

            // The candidates are the interface types in the assembly that declares
            // IPurchaseOrderBillListManagerViewModel and are assignable to IListManagerViewModel.
            // Types that are not registered in the container are skipped before any resolve is
            // attempted.
            foreach (var type in listManagerViewModels)
            {
                //只管已注册的
                if (!ClassFactory.GetContainer().IsRegistered(type)) continue;

                //只管已打开的
                var screenViewModel =
                    ClassFactory.GetInstance(type) as ScreenViewModel;
                // The as-cast yields null when the resolved object is not a ScreenViewModel, and
                // such types are skipped.
                if (screenViewModel == null)
                {
                    continue;
                }
                // IsInitialized is the test for "opened": a view model that was never initialized
                // has no data to reload.
                if (!screenViewModel.IsInitialized)
                {
                    continue;
                }

                // A second resolve that reads the type as IListManagerViewModel. Null here skips
                // the type as well.
                var listManagerViewModel = ClassFactory.GetInstance(type) as IListManagerViewModel;
                if (listManagerViewModel == null)
                {
                    continue;
                }

                //权限判定
                var attr = new AuthorityAttribute { IsNoMsg = true };
                // IsNoMsg is set, so a denied module is skipped rather than reported. The else-if
                // chain stops at the first interface matched. List managers not named in it reload
                // with no authority check.
                if (listManagerViewModel is INormalProductListManagerViewModel)
                {
                    attr.Module = ModuleAuthority.NormalProduct;
                    if (!attr.Execute())
                    {
                        continue;
                    }
                }
                else if (listManagerViewModel is INormalSupplierListManagerViewModel)
                {
                    attr.Module = ModuleAuthority.NormalSupplier;
                    if (!attr.Execute())
                    {
                        continue;
                    }
                }
                else if (listManagerViewModel is ICustomerListManagerViewModel)
                {
                    attr.Module = ModuleAuthority.Customer;
                    if (!attr.Execute())
                    {
                        continue;
                    }
                }
                else if (listManagerViewModel is IPurchaseOrderBillListManagerViewModel)
                {
                    attr.Module = ModuleAuthority.PurchaseOrderBill;
                    if (!attr.Execute())
                    {
                        continue;
                    }
                }
                else if (listManagerViewModel is ISaleOrderBillListManagerViewModel)
                {
                    attr.Module = ModuleAuthority.SaleOrderBill;
                    if (!attr.Execute())
                    {
                        continue;
                    }
                }
                else if (listManagerViewModel is IEnterWarehouseBillListManagerViewModel)
                {
                    attr.Module = ModuleAuthority.EnterWarehouseBill;
                    if (!attr.Execute())
                    {
                        continue;
                    }
                }
                else if (listManagerViewModel is IOutWarehouseBillListManagerViewModel)
                {
                    attr.Module = ModuleAuthority.OutWarehouseBill;
                    if (!attr.Execute())
                    {
                        continue;
                    }
                }
                else if (listManagerViewModel is ICheckWarehouseBillListManagerViewModel)
                {
                    attr.Module = ModuleAuthority.CheckWarehouseBill;
                    if (!attr.Execute())
                    {
                        continue;
                    }
                }

                //重新加载
                listManagerViewModel.ReLoadData();
            }

        }
        #endregion

        /// <summary>
        /// 退出登录
        /// </summary>
        public static void Logout()
        {
            // Sign-out goes to the ILoginViewModel resolved from the container, not the
            // _loginViewModel field. ShowErrorInLoginWin and ShowLoginByLogout both call this
            // before showing the login window.
            ClassFactory.GetInstance<ILoginViewModel>().Logout();
        }

    }
}
