/*
 * Runs server requests for screen view models while a loading state is in effect, and turns failed
 * replies into dialogs, login prompts or flags on the view model. Each entry point takes a
 * delegate that produces a QuabevoResponseInfoBase and keeps the latest reply in a captured local,
 * which its work, completion and error delegates all share. The completion delegate is then called
 * with that reply. The ScreenViewModelExtension methods also handle an OutOfVisitingFrequency
 * reply: they ask the user for an identity code, reset the limit and call the request again.
 * Failures end in LoadingHelper.ErrorHandle, whose reaction depends on RequestErrorType, unless a
 * caller-supplied handler or an empty handler takes them instead.
 */
namespace Quabevo.Shell.Interface.ViewModels
{
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.WPF.Common.LanguageEx;
    using Quabevo.Core.WPF.Common.Threads;
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using System;
    using System.Linq;
    using System.Windows;
    using Threads = Quabevo.Core.WPF.Common.Threads;
    using Views = Quabevo.Special.Theme.Views;

    /// <summary>
    /// Helpers that drive an ILoadingV2 view model. Loading runs the work and routes the outcome,
    /// QuabevoRequest adds the response success test on top of it, and ErrorHandle turns a failed
    /// response into dialogs or a retry.
    /// </summary>
    public class LoadingHelper
    {
        public static void QuabevoRequest(Quabevo.Core.ViewModelComponent.ViewModels.ILoadingV2 screeViewModel, Func<QuabevoResponseInfoBase> quabevoAction, Action<QuabevoResponseInfoBase> completdAction, ScreenViewModelExtension.RequestErrorType? requestErrorType = null)
        {
            // Captured by both delegates below, so the completion and error paths see the reply
            // the work delegate last stored; it stays null if quabevoAction throws or returns
            // null.
            QuabevoResponseInfoBase quabevoResponse = null;
            // The exception handed to the error delegate is not used; ErrorHandle works from
            // quabevoResponse only, so a thrown exception and a null reply are both handled as a
            // network failure.
            Loading(screeViewModel, LanguageReader.GetValue("Loading"), () =>
            {
                quabevoResponse = quabevoAction();
                // Success means a non-null reply with ReturnCode Success; any other code, such as
                // TokenFail, makes Loading call the error delegate with a null exception.
                return (quabevoResponse != null && (quabevoResponse.ReturnCode == ResponseReturnCode.Success));
            }
            , () =>
            {
                // Clears the network-error flag that ErrorHandle raises when an earlier attempt
                // got a null reply.
                screeViewModel.IsNetError = false;
                completdAction(quabevoResponse);
            }, ex => ErrorHandle(screeViewModel, quabevoResponse, quabevoAction, completdAction, requestErrorType));
        }

        /// <summary>
        /// Runs func inside the delegate started by Threads.WpfTask.FactoryStartNew and reports
        /// back through UIThread.Invoke: completed when func returned true, otherwise nonCompleted
        /// with the caught exception, or with null when func simply returned false.
        /// </summary>
        public static void Loading(ILoadingV2 screeViewModel, string msg, Func<bool> func, Action completed = null, Action<Exception> nonCompleted = null)
        {
            Threads.WpfTask.FactoryStartNew(new Action(() =>
            {
                Exception exception = null;
                bool succeeded = false;
                try
                {
                    screeViewModel.LoadingMsg = msg;
                    // Waits, without sleeping, until IsLoading is false so this load does not
                    // start while another one on the same view model holds the flag; the next line
                    // then claims the flag.
                    while (screeViewModel.IsLoading)
                    {
                    }
                    screeViewModel.IsLoading = true;
                    succeeded = func();
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                finally
                {
                    // Reset in finally so that a throwing func still releases IsLoading for any
                    // load waiting in the spin loop above.
                    screeViewModel.IsLoading = false;
                    if ((completed != null) && (succeeded != false))
                    {
                        UIThread.Invoke(completed);
                    }
                    else if (nonCompleted != null)
                    {
                        UIThread.Invoke(() => nonCompleted(exception));
                    }
                }
            }));
        }

        /// <summary>
        /// Checks, in order, for a null response, then Notification, then every type other than
        /// Save, and lastly Save. A null requestErrorType compares unequal to both Notification and
        /// Save under lifted nullable comparison, so it takes the third branch, just like Default.
        /// </summary>
        public static void ErrorHandle(ILoadingV2 screeViewModel, QuabevoResponseInfoBase quabevoResponse, Func<QuabevoResponseInfoBase> quabevoAction, Action<QuabevoResponseInfoBase> completdAction, ScreenViewModelExtension.RequestErrorType? requestErrorType)
        {
            // A null response counts as a network failure whatever requestErrorType is. IsNetError
            // is raised, and the warning is skipped when IsNoShowDialog is set, which the throttle
            // paths in ScreenViewModelExtension do once the user backs out.
            if (quabevoResponse == null)
            {
                screeViewModel.IsNetError = true;
                if (!screeViewModel.IsNoShowDialog)
                {
                    Quabevo.Special.Theme.Views.MessageDialogView.ShowWarning(screeViewModel.SelfView, "NetworkErrorThenTryMsg");
                }
                return;
            }
            if (requestErrorType == ScreenViewModelExtension.RequestErrorType.Notification)
            {
                // Shown as plain information, not as a warning.
                Quabevo.Special.Theme.Views.MessageDialogView.ShowDialog(screeViewModel.SelfView, quabevoResponse.ErrMsg);
            }
            else if (requestErrorType != Quabevo.Shell.Interface.ViewModels.ScreenViewModelExtension.RequestErrorType.Save)
            {
                // BreakRequest ends here on TokenFail: no login prompt and no repeated request.
                if (quabevoResponse.ReturnCode == ResponseReturnCode.TokenFail && requestErrorType != ScreenViewModelExtension.RequestErrorType.BreakRequest)
                {
                    // Asks for a new login; unless the dialog result reports success through
                    // ToBool, handling stops here without showing ErrMsg.
                    bool? isLogin = ViewManager.ShowDialog<Quabevo.View.Interface.Home.ILoginViewModel>();
                    if(!isLogin.ToBool())
                    {
                        return;
                    }
                    // Repeats the whole request with the same delegates and error type after a
                    // login. The retry goes through LoadingHelper.QuabevoRequest, so it runs under
                    // Loading and has no OutOfVisitingFrequency handling, even when the first
                    // attempt came from ScreenViewModelExtension.QuabevoRequest.
                    QuabevoRequest(screeViewModel, quabevoAction, completdAction, requestErrorType);
                    return;
                }
                // Reached for every return code other than TokenFail, and for TokenFail under
                // BreakRequest.
                Quabevo.Special.Theme.Views.MessageDialogView.ShowWarning(screeViewModel.SelfView, quabevoResponse.ErrMsg);
            }
            else if ((requestErrorType.HasValue) && (requestErrorType == Quabevo.Shell.Interface.ViewModels.ScreenViewModelExtension.RequestErrorType.Save) && (requestErrorType.HasValue))
            {
                // Detailed messages are built only for ValidationError with a ValidationResult;
                // any other failure falls to the plain ErrMsg warning below.
                if((quabevoResponse.ReturnCode == ResponseReturnCode.ValidationError)&&(quabevoResponse.ValidationResult!=null))
                {
                    var msg = new System.Text.StringBuilder();
                    if(quabevoResponse.ValidationResult.Type == ResponseValidationResultType.Msg)
                    {
                        foreach (QuabevoResponseInfoBase.ValidationResultInfo.ValidationMsg item in quabevoResponse.ValidationResult.Msgs)
                        {
                            msg.Append(item.Msg);
                            msg.Append("\r\n");
                        }
                    }
                    else if (quabevoResponse.ValidationResult.Type == ResponseValidationResultType.RowMag)
                    {
                        // RowMag groups messages by row: a header line carrying item.Row, then
                        // each message indented by five spaces, with every line ending in CRLF.
                        // For example, row 3 with two messages gives three lines.
                        foreach (QuabevoResponseInfoBase.ValidationResultInfo.ValidationRowMsg item in quabevoResponse.ValidationResult.RowMsgs)
                        {
                            msg.Append(string.Format("第{0}行：\r\n", item.Row));
                            foreach (var item2 in item.Msgs)
                            {
                                msg.Append(string.Format("     {0}", item2.Msg));
                                msg.Append("\r\n");
                            }
                        }
                    }
                    // A Type other than Msg or RowMag leaves the builder empty, so an empty
                    // warning is shown.
                    Quabevo.Special.Theme.Views.MessageDialogView.ShowWarning(screeViewModel.SelfView, msg.ToString());
                }
                else
                {
                    Quabevo.Special.Theme.Views.MessageDialogView.ShowWarning(screeViewModel.SelfView,quabevoResponse.ErrMsg);
                }
            }
        }
    }

    /// <summary>
    /// Extension methods on ScreenViewModel that wrap a request in the same throttle loop. They
    /// differ in how loading is shown and what happens on failure: full error handling, a silent
    /// failure, or a background Task with no loading display.
    /// </summary>
    public static class ScreenViewModelExtension
    {

        /// <summary>
        /// Hands the work, completion and error delegates to ViewManager.ShowLoading. When
        /// noCompletdAction is given, it replaces ErrorHandle for failures; otherwise errorType is
        /// passed through to ErrorHandle.
        /// </summary>
        public static void QuabevoRequest(this ScreenViewModel screeViewModel, Func<QuabevoResponseInfoBase> quabevoAction, Action<QuabevoResponseInfoBase> completdAction, RequestErrorType? errorType = null, string loadingMsg = null, Action<QuabevoResponseInfoBase> noCompletdAction = null)
        {
            QuabevoResponseInfoBase quabevoResponse = null;
            var loading = loadingMsg;
            // A null, empty or whitespace loadingMsg falls back to the localized Loading text.
            if (string.IsNullOrWhiteSpace(loadingMsg))
            {
                loading = LanguageReader.GetValue("Loading");
            }
            ViewManager.ShowLoading(loading, () =>
            {
                // Loops only while an identity-code reset succeeds, and each pass calls
                // quabevoAction again. Example: the first call returns OutOfVisitingFrequency, the
                // user confirms and enters a code, and ResetFrequency returns Success. The loop
                // then calls quabevoAction again, and a Success reply there returns true.
                do
                {
                    quabevoResponse = quabevoAction();
                    if ((quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.OutOfVisitingFrequency))
                    {
                        // OK goes on to the identity-code dialog; Cancel abandons the request.
                        var result = Views.MessageDialogView.ShowDialogEx(screeViewModel.SelfView, quabevoResponse.ErrMsg, Views.MessageDialogButton.OKCancel, Views.MessageDialogImage.Warning, LanguageReader.GetValue("InputIdentifyCode"), null, LanguageReader.GetValue("PromptingMessage"), Views.CloseWindowCommand.Cancel);
                        if (result == Views.MessageDialogResultEx.Cancel)
                        {
                            // Setting IsNoShowDialog and clearing the reply makes the error
                            // delegate skip its return-code cases. When ErrorHandle then runs, it
                            // raises IsNetError without a network warning.
                            screeViewModel.IsNoShowDialog = true;
                            quabevoResponse = null;
                            return false;
                        }

                        {
                            string url = quabevoResponse.Url;
                            string identityCode = string.Empty;
                            Quabevo.View.Interface.Infrastructure.IOutOfVisitingFrequencyViewModel viewModel = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Infrastructure.IOutOfVisitingFrequencyViewModel>();
                            // The confirm callback writes the entered code into identityCode,
                            // which is read right after the dialog call, so the code relies on the
                            // dialog having closed by then. An empty code is treated like Cancel.
                            viewModel.SetConfirmAction(url, code => identityCode = code);
                            UIThread.Invoke(() => ViewManager.ShowDialog(viewModel));
                            if (identityCode.IsNullOrEmpty())
                            {
                                screeViewModel.IsNoShowDialog = true;
                                quabevoResponse = null;
                                return false;
                            }
                            // The reset reply replaces quabevoResponse and decides the loop test
                            // below: Success repeats the request, and anything else leaves the
                            // loop.
                            quabevoResponse = Data.Entity.QuabevoRequestInfo.QuabevoOutOfVisitingFrequencyRequestInfo.ResetFrequency(url, identityCode);
                        }
                    }
                    else
                    {
                        // Any reply other than OutOfVisitingFrequency ends the loop here; success
                        // means a non-null reply with ReturnCode Success.
                        return (quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.Success);
                    }
                }
                while ((quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.Success));
                // Reached when ResetFrequency returned null or a non-Success code. The reset's
                // ErrMsg, or the DisposeLimitFailMsg key when there is no reply, is shown here,
                // and the reply is cleared so the error path takes the quiet null branch.
                Views.MessageDialogView.ShowWarning(screeViewModel.SelfView, (quabevoResponse == null) ? "DisposeLimitFailMsg" : quabevoResponse.ErrMsg);
                screeViewModel.IsNoShowDialog = true;
                quabevoResponse = null;
                return false;
            }, () =>
            {
                screeViewModel.IsNetError = false;
                completdAction(quabevoResponse);
            }
            , ex =>
            {
                // Return codes that need extra UI are handled only for a real reply. Afterwards
                // the same reply still goes to noCompletdAction or ErrorHandle below, so both can
                // react to it.
                if (quabevoResponse != null)
                {
                    UIThread.Invoke(() =>
                    {
                        // For VipChildAccountTimeOut only the network-error flag is raised here;
                        // any message is left to the handling below.
                        if (quabevoResponse.ReturnCode == ResponseReturnCode.VipChildAccountTimeOut && screeViewModel != null)
                        {
                            screeViewModel.IsNetError = true;
                        }
                        else if (quabevoResponse.ReturnCode == ResponseReturnCode.TokenLogout)
                        {
                            UIThread.Invoke(() =>
                            {
                                // Shows the logout notice, clears the login state through Logout
                                // and opens the login dialog; the dialog result is not used.
                                Views.TokenLogoutView.Show();
                                var loginViewmodel = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Home.ILoginViewModel>();
                                loginViewmodel.Logout();
                                ViewManager.ShowDialog(loginViewmodel).ToBool();
                            });
                        }
                        else if (quabevoResponse.ReturnCode == ResponseReturnCode.MainAccountExpired)
                        {
                            // Uses the active window as the dialog owner, falling back to the main
                            // window when none is active.
                            var window = (Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive) ?? Application.Current.MainWindow);
                            var expired = Views.MessageDialogView.ShowDialogEx(window, quabevoResponse.ErrMsg, Views.MessageDialogButton.OK,
                                Views.MessageDialogImage.Warning, ScreenViewModel.GetLanguageValue("RenewNow"), null,
                                ScreenViewModel.GetLanguageValue("PromptingMessage"), Views.CloseWindowCommand.Cancel);
                            const string url = "http://wpa.qq.com/msgrd?v=3&uin=100000001&site=qq&menu=yes";
                            try
                            {
                                // OK opens the fixed address through Process.Start; any other
                                // result logs out and shows the login dialog. Exceptions from
                                // either are swallowed.
                                if (expired == Views.MessageDialogResultEx.OK)
                                {
                                    System.Diagnostics.Process.Start(url);
                                }
                                else
                                {
                                    var loginViewModel = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Home.ILoginViewModel>();
                                    loginViewModel.Logout();
                                    var isLogin = ViewManager.ShowDialog(loginViewModel).ToBool();
                                    if (!isLogin)
                                    {
                                        // Leaves only this UI delegate; the failure still reaches
                                        // noCompletdAction or ErrorHandle.
                                        return;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    });
                }
                // A caller-supplied handler takes over completely, so ErrorHandle, and with it the
                // TokenFail login retry, is skipped.
                if (noCompletdAction != null)
                {
                    noCompletdAction(quabevoResponse);
                    return;
                }
                else
                {
                    LoadingHelper.ErrorHandle(screeViewModel, quabevoResponse, quabevoAction, completdAction, errorType);
                }
            }
            );
        }

        /// <summary>
        /// Same throttle flow as QuabevoRequest, but failures are dropped. completdAction runs
        /// only on success, and no error is shown except the throttle warnings.
        /// </summary>
        public static void QuabevoRequestIgnoreException(this ScreenViewModel screeViewModel, Func<QuabevoResponseInfoBase> quabevoAction, Action<QuabevoResponseInfoBase> completdAction)
        {
            QuabevoResponseInfoBase quabevoResponse = null;
            ViewManager.ShowLoading(() =>
            {
                do
                {
                    // Same loop as QuabevoRequest: it repeats only after a successful
                    // identity-code reset.
                    quabevoResponse = quabevoAction();
                    if ((quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.OutOfVisitingFrequency))
                    {
                        var result = Views.MessageDialogView.ShowDialogEx(screeViewModel.SelfView, quabevoResponse.ErrMsg, Views.MessageDialogButton.OKCancel, Views.MessageDialogImage.Warning, "InputIdentifyCode", null, "PromptingMessage", Views.CloseWindowCommand.Cancel);
                        if (result == Views.MessageDialogResultEx.Cancel)
                        {
                            screeViewModel.IsNoShowDialog = true;
                            quabevoResponse = null;
                            return false;
                        }
                        {
                            string url = quabevoResponse.Url;
                            string identityCode = string.Empty;
                            Quabevo.View.Interface.Infrastructure.IOutOfVisitingFrequencyViewModel viewModel = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Infrastructure.IOutOfVisitingFrequencyViewModel>();
                            viewModel.SetConfirmAction(url, code => identityCode = code);
                            UIThread.Invoke(() => ViewManager.ShowDialog(viewModel));
                            if (identityCode.IsNullOrEmpty())
                            {
                                screeViewModel.IsNoShowDialog = true;
                                quabevoResponse = null;
                                return false;
                            }
                            quabevoResponse = Data.Entity.QuabevoRequestInfo.QuabevoOutOfVisitingFrequencyRequestInfo.ResetFrequency(url, identityCode);
                        }
                    }
                    else
                    {
                        return (quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.Success);
                    }
                }
                while ((quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.Success));
                Views.MessageDialogView.ShowWarning(screeViewModel.SelfView, (quabevoResponse == null) ? "DisposeLimitFailMsg" : quabevoResponse.ErrMsg);
                screeViewModel.IsNoShowDialog = true;
                quabevoResponse = null;
                return false;
            }, () =>
            {
                screeViewModel.IsNetError = false;
                completdAction(quabevoResponse);
            }
            , ex =>
            {
                // Because the error delegate does nothing, IsNetError is left as it was, and a
                // null or failed reply produces no dialog or retry.
                return;
            }
            );
        }

        /// <summary>
        /// Runs the request through Threads.WpfTask.FactoryStartNew with cancelToken and returns
        /// that Task, without any loading display. completdAction is invoked through
        /// UIThread.Invoke only when the final reply is a non-null Success, and exceptions thrown
        /// inside the try are swallowed.
        /// </summary>
        public static System.Threading.Tasks.Task QuabevoRequestIgnoreLoadingAndException(this ScreenViewModel screeViewModel,
            Func<QuabevoResponseInfoBase> quabevoAction, Action<QuabevoResponseInfoBase> completdAction,
            System.Threading.CancellationTokenSource cancelToken = null)
        {
            QuabevoResponseInfoBase quabevoResponse = null;
            return Threads.WpfTask.FactoryStartNew(new Action(() =>
            {
                // Set only in the branch that returns a reply other than a throttle reply; every
                // other exit, including a thrown exception, leaves it false.
                bool isCompleted = false;
                try
                {
                    do
                    {
                        quabevoResponse = quabevoAction();
                        if ((quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.OutOfVisitingFrequency))
                        {
                            var result = Views.MessageDialogView.ShowDialogEx(screeViewModel.SelfView, quabevoResponse.ErrMsg, Views.MessageDialogButton.OKCancel, Views.MessageDialogImage.Warning, "InputIdentifyCode", null, "PromptingMessage", Views.CloseWindowCommand.Cancel);
                            if (result == Views.MessageDialogResultEx.Cancel)
                            {
                                screeViewModel.IsNoShowDialog = true;
                                quabevoResponse = null;
                                // Returning from inside try still runs finally, which then skips
                                // completdAction because isCompleted is false.
                                return;
                            }
                            {
                                string url = quabevoResponse.Url;
                                string identityCode = string.Empty;
                                Quabevo.View.Interface.Infrastructure.IOutOfVisitingFrequencyViewModel viewModel = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Infrastructure.IOutOfVisitingFrequencyViewModel>();
                                viewModel.SetConfirmAction(url, code => identityCode = code);
                                UIThread.Invoke(() => ViewManager.ShowDialog(viewModel));
                                if (identityCode.IsNullOrEmpty())
                                {
                                    screeViewModel.IsNoShowDialog = true;
                                    quabevoResponse = null;
                                    return;
                                }
                                quabevoResponse = Data.Entity.QuabevoRequestInfo.QuabevoOutOfVisitingFrequencyRequestInfo.ResetFrequency(url, identityCode);
                            }
                        }
                        else
                        {
                            isCompleted = (quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.Success);
                            return;
                        }
                    }
                    while ((quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.Success));
                    // After a failed reset the warning is shown and the Task completes without
                    // calling completdAction.
                    Views.MessageDialogView.ShowWarning(screeViewModel.SelfView, (quabevoResponse == null) ? "DisposeLimitFailMsg" : quabevoResponse.ErrMsg);
                    screeViewModel.IsNoShowDialog = true;
                    quabevoResponse = null;
                }
                catch (Exception) { }
                finally
                {
                    if (isCompleted)
                    {
                        // Invoked only when the request ended in a non-null Success reply.
                        UIThread.Invoke(() => completdAction(quabevoResponse));
                    }
                }
            }
            ), cancelToken);
        }

        /// <summary>
        /// Like QuabevoRequestIgnoreLoadingAndException, except that finally calls completdAction,
        /// when it is non-null, on every exit with whatever quabevoResponse holds. The caller must
        /// therefore check the reply for null and for its ReturnCode.
        /// </summary>
        public static System.Threading.Tasks.Task QuabevoRequestIgnoreLoadingAndExceptionFinnalAction(this ScreenViewModel screeViewModel,
            Func<QuabevoResponseInfoBase> quabevoAction, Action<QuabevoResponseInfoBase> completdAction,
            System.Threading.CancellationTokenSource cancelToken = null)
        {
            QuabevoResponseInfoBase quabevoResponse = null;
            return Threads.WpfTask.FactoryStartNew(new Action(() =>
            {
                try
                {
                    do
                    {
                        quabevoResponse = quabevoAction();
                        if ((quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.OutOfVisitingFrequency))
                        {
                            var result = Views.MessageDialogView.ShowDialogEx(screeViewModel.SelfView, quabevoResponse.ErrMsg, Views.MessageDialogButton.OKCancel, Views.MessageDialogImage.Warning, "InputIdentifyCode", null, "PromptingMessage", Views.CloseWindowCommand.Cancel);
                            if (result == Views.MessageDialogResultEx.Cancel)
                            {
                                screeViewModel.IsNoShowDialog = true;
                                quabevoResponse = null;
                                return;
                            }
                            {
                                string url = quabevoResponse.Url;
                                string identityCode = string.Empty;
                                Quabevo.View.Interface.Infrastructure.IOutOfVisitingFrequencyViewModel viewModel = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Infrastructure.IOutOfVisitingFrequencyViewModel>();
                                viewModel.SetConfirmAction(url, code => identityCode = code);
                                UIThread.Invoke(() => ViewManager.ShowDialog(viewModel));
                                if (identityCode.IsNullOrEmpty())
                                {
                                    screeViewModel.IsNoShowDialog = true;
                                    quabevoResponse = null;
                                    return;
                                }
                                quabevoResponse = Data.Entity.QuabevoRequestInfo.QuabevoOutOfVisitingFrequencyRequestInfo.ResetFrequency(url, identityCode);
                            }
                        }
                        else
                        {
                            // Returns on any reply other than a throttle reply, failed or not,
                            // leaving it in quabevoResponse for the final callback.
                            return;
                        }
                    }
                    while ((quabevoResponse != null) && (quabevoResponse.ReturnCode == ResponseReturnCode.Success));
                    Views.MessageDialogView.ShowWarning(screeViewModel.SelfView, (quabevoResponse == null) ? "DisposeLimitFailMsg" : quabevoResponse.ErrMsg);
                    screeViewModel.IsNoShowDialog = true;
                    quabevoResponse = null;
                }
                catch (Exception) { }
                finally
                {
                    // Example: if ResetFrequency throws, quabevoResponse still holds the throttle
                    // reply, so completdAction receives a reply with ReturnCode
                    // OutOfVisitingFrequency; after Cancel or an empty code it receives null.
                    UIThread.Invoke(() => { if (completdAction != null) { completdAction(quabevoResponse); } });
                }
            }
            ), cancelToken);
        }

        /// <summary>
        /// A null RequestErrorType is handled the same as Default. Save enables the detailed
        /// validation-message display; Notification shows the message as information;
        /// BreakRequest shows it without asking for login again; the others are handled as Default.
        /// </summary>
        public enum RequestErrorType
        {
            /// <summary>
            /// Default and Save are fixed at 1 and 2. The members after them take 3 through 8 by
            /// implicit increment, so inserting a member shifts the values of those below it.
            /// </summary>
            Default = 1,
            Save = 2,
            BreakRequest,
            StaySelf,
            Notification,
            BizFail,
            IgnoreDataResult,
            Operation
        }
    }
}
