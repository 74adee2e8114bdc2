/*
 * Runs a QR-code login on a background task and exposes Text, IsError and ErrorMsg with change
 * notifications for binding. Exexute first fetches the code text, using a logged-in or anonymous
 * request depending on LoginStoring.IsLoginSuccess, then makes one blocking scan request keyed by
 * that text. It calls the callback with the stored login result only if both steps succeed and
 * Abort was not called. Every failure goes through SetError, which also puts DefaultText back into
 * Text, and most failures send an error log of type Qr. ExexuteAds separately fills Text from the
 * invitation code.
 */
using System;
using Caliburn.Micro;
using Quabevo.Core.WPF.Common.Threads;
using System.Net;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Service;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.LoginInfo;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.Home.Specific
{
    public class QrCodeHelper : PropertyChangedBase
    {
        /// <summary>
        /// Shown in place of a login code after any error.
        /// </summary>
        private const string DefaultText = "http://m.quabevo.com/cgrj-app/?source=1";

        /// <summary>
        /// Set by Abort from the owning view model; checked after the blocking scan call so a
        /// replaced helper neither reports errors nor invokes its callback.
        /// </summary>
        private bool _isAborted;

        private string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                NotifyOfPropertyChange(() => Text);
            }
        }


        private bool _isError;

        public bool IsError
        {
            get
            {
                return _isError;
            }
            set
            {
                _isError = value;
                NotifyOfPropertyChange(() => IsError);
            }
        }

        private string _errorMsg;
        public string ErrorMsg
        {
            get
            {
                return _errorMsg;
            }
            set
            {
                _errorMsg = value;
                NotifyOfPropertyChange(() => ErrorMsg);
            }
        }

        /// <summary>
        /// Written by WaitScan only on a successful, matching scan and passed to the callback.
        /// </summary>
        private QuabevoProxyLoginInfoResult _loginResult;

        /// <summary>
        /// Steps run in order on one task and stop at the first false; the callback is invoked from
        /// inside that task.
        /// </summary>
        public void Exexute(Action<QuabevoProxyLoginInfoResult> afterSannedSuccessful)
        {
          
                WpfTask.FactoryStartNew(() =>
                {
                    if (!this.GetQrCodeText()) return;

                    if (!this.WaitScan()) return;

                    if (_isAborted) return;

                    if (afterSannedSuccessful == null) return;
                    afterSannedSuccessful(_loginResult);
                });


          
        }
        /// <summary>
        /// Fire-and-forget: the true/false result of GetAdsQrCodeText is ignored.
        /// </summary>
        public void ExexuteAds()
        {

            WpfTask.FactoryStartNew(() =>
            {
                GetAdsQrCodeText();
            });
        }
        /// <summary>
        /// A null response, null Result or empty string returns false without setting an error,
        /// leaving Text unchanged; only an exception calls SetError and logs.
        /// </summary>
        public bool GetAdsQrCodeText()
        {
            try
            {
                var response = QuabevoHomeRequestInfo.GetInvitationCode();
                if (response != null&&response.Result!=null) 
                {
                    
                    var qrcode = response.Result.ToString();
                    if (qrcode.IsNotNullOrEmpty())
                    {
                        Text = qrcode;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

               
            }
            catch (Exception ex)
            {
                this.SetError(LanguageReader.GetValue("GetQrCodeFail"));
                Quabevo.Core.Common.SOACaller.QuabevoErrorLogInfo.New(
                LoginStoring.UserId, LoginStoring.MemberId, LoginStoring.LoginName, ex, Core.Common.SOACaller.QuabevoErrorLogType.Qr).Request();
                return false;
            }

            return true;
        }

        public void Abort()
        {
            _isAborted = true;
        }
        private bool GetQrCodeText()
        {
            try
            {
                // The cast makes both branches of the conditional share the base request type.
                var requestInfo = LoginStoring.IsLoginSuccess
                    ? (QuabevoAcltRequestInfoBase)QuabevoQrCodeLoginedRequestInfo.New(LoginStoring.LoginName,LoginStoring.Token)
                    : QuabevoQrCodeNoLoginedRequestInfo.New(SOAHelper.ClientId, SOACaller20.CreateToken(CoFuncHelper.SOAPrivateKey, SOAHelper.ClientId));

                var result = requestInfo.RequestWithException<QuabevoQrCodeResponeInfo>(default(int));

                if (result == null)
                {
                    SetError(LanguageReader.GetValue("GetQrCodeFail"));
                    Quabevo.Core.Common.SOACaller.QuabevoErrorLogInfo.New(
                        LoginStoring.UserId, LoginStoring.MemberId, LoginStoring.LoginName, "SOAHelper.GetQrCodeText返回null", Core.Common.SOACaller.QuabevoErrorLogType.Qr).Request();
                    return false;
                }

                if (!result.IsSuccessful)
                {
                    SetError(LanguageReader.GetValue("GetQrCodeFail"));
                    Quabevo.Core.Common.SOACaller.QuabevoErrorLogInfo.New(
                        LoginStoring.UserId, LoginStoring.MemberId, LoginStoring.LoginName, "SOAHelper.GetQrCodeText " + result.ErrMsg, Core.Common.SOACaller.QuabevoErrorLogType.Qr).Request();
                    return false;
                }
                // Clears any earlier error before the new code is shown.
                this.ResetError();
                Text = result.QrCodeText;
            }
            catch (Exception ex)
            {
                this.SetError(LanguageReader.GetValue("GetQrCodeFail"));
                Quabevo.Core.Common.SOACaller.QuabevoErrorLogInfo.New(
                LoginStoring.UserId, LoginStoring.MemberId, LoginStoring.LoginName, ex, Core.Common.SOACaller.QuabevoErrorLogType.Qr).Request();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Makes one scan request and waits for its answer. A WebException timeout shows
        /// QrCodeTimeout without logging; other WebExceptions are rethrown to the outer catch,
        /// which shows 404Msg and logs.
        /// </summary>
        private bool WaitScan()
        {
            try
            {
                QuabevoQrCodeScanResponeInfo result;

                try
                {
                    result = QuabevoQrCodeScanRequestInfo.New(Text).RequestWithException<QuabevoQrCodeScanResponeInfo>(default(int));
                }
                catch (WebException ex)
                {
                    // Checked first so an aborted helper leaves its error state untouched.
                    if (_isAborted) return false;

                    if (ex.Status == WebExceptionStatus.Timeout)
                    {
                        SetError(LanguageReader.GetValue("QrCodeTimeout"));
                        return false;
                    }
                    throw;
                }
                
               
                if (_isAborted) return false;

                if (result == null)
                {
                    SetError(LanguageReader.GetValue("404Msg"));
                    // SOA错误等
                    Quabevo.Core.Common.SOACaller.QuabevoErrorLogInfo.New(
                        LoginStoring.UserId, LoginStoring.MemberId, LoginStoring.LoginName, "SOAHelper.GetQrCodeScannedResult返回null", Core.Common.SOACaller.QuabevoErrorLogType.Qr).Request();
                    return false;
                }

                if (!result.IsSuccessful)
                {
                    SetError(LanguageReader.GetValue("404Msg"));
                    
                    Quabevo.Core.Common.SOACaller.QuabevoErrorLogInfo.New(
                        LoginStoring.UserId, LoginStoring.MemberId, LoginStoring.LoginName, "SOAHelper.GetQrCodeScannedResult " +  result.ErrMsg, Core.Common.SOACaller.QuabevoErrorLogType.Qr).Request();
                    return false;
                }

                // A result for a different code than the one now displayed is treated as expired.
                if (Text != result.QrCodeText)
                {
                    SetError(LanguageReader.GetValue("QrCodeTimeout"));
                    return false;
                }

                _loginResult = result.LoginResult;
            }
            catch (Exception ex)
            {
                SetError(LanguageReader.GetValue("404Msg"));
                // SOA错误等
                Quabevo.Core.Common.SOACaller.QuabevoErrorLogInfo.New(
                    LoginStoring.UserId, LoginStoring.MemberId, LoginStoring.LoginName, ex, Core.Common.SOACaller.QuabevoErrorLogType.Qr).Request();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resetting Text means the displayed code no longer matches any pending scan.
        /// </summary>
        private void SetError(string msg)
        {
            IsError = true;
            ErrorMsg = msg;
            Text = DefaultText;
        }

        /// <summary>
        /// Text is left as it is; callers set it afterwards.
        /// </summary>
        private void ResetError()
        {
            IsError = false;
            ErrorMsg = string.Empty;
        }
    }
}
