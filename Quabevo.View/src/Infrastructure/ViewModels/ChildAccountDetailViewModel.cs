/*
 * Drives the dialog that adds a sub-account: LoadNew prepares an empty record, PwdLoaded copies
 * the password box into a private field, OnAfterValidate checks the login name and password, and
 * Save sends the record. Save overrides the base one without calling it, so the dialog closes only
 * from the success callback of the request. The password is kept off the bound record until the
 * request runs; it is copied onto CurrentInfo inside the request delegate.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Authority;
using System;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.View.Infrastructure.ViewModels
{
    /// <summary>
    /// Dialog for creating a sub-account. Save only sends a request in New mode, and any other
    /// mode does nothing.
    /// </summary>
    internal class ChildAccountDetailViewModel : ConfigDetailViewModel<ChildAccountInfo>, IChildAccountDetailViewModel
    {
        /// <summary>
        /// True only once a save has been tried with no password typed, so the hint stays hidden
        /// while the form is still fresh.
        /// </summary>
        public bool IsPasswordNull
        {
            get
            {
                return _isSaved && _passWord.IsNullOrEmpty();
            }
        }
        private string _passWord;
        private bool _isSaved;
        public override string ModuleName
        {
            get
            {
                return GetLanguageValue("ChildAccount");
            }
        }

        /// <summary>
        /// Left empty: the record for New mode is built in LoadNew instead.
        /// </summary>
        protected override void SetCurrentInfo(bool isNew, long id) { }
        public void LoadNew(Action<object> actionWhenTryClose)
        {
            this.Init(null, actionWhenTryClose);
            this.DetailViewModelMode = DetailViewModelMode.New;
            this.DisplayName = GetLanguageValue("Add") + this.ModuleName;
            CurrentInfo = new ChildAccountInfo() { Gender = "1" };
            this.NotifyOfPropertyChange(() => CurrentInfo.IsMan);
            this.NotifyOfPropertyChange(() => IsPasswordNull);
        }
        /// <summary>
        /// PasswordBox.Password is not a dependency property, so the value is captured on each
        /// change; a box that was never typed in leaves _passWord null. Each call adds another
        /// handler.
        /// </summary>
        public void PwdLoaded(PasswordBox pwd)
        {
            pwd.PasswordChanged += (param0, param1) =>
            {
                string p = pwd.Password;
                _passWord = p.IsNullOrEmpty() ? string.Empty : p;
            };
        }
        protected override bool OnAfterValidate(RoutedEventArgs e)
        {
            if (CurrentInfo != null)
            {
                // The login name must be 6–20 characters; a name never typed (null) fails
                // as too short.
                if (CurrentInfo.LoginUserName == null || CurrentInfo.LoginUserName.Length < 6 || CurrentInfo.LoginUserName.Length > 20)
                {
                    MessageDialogView.ShowWarning(this.SelfView, "ChildLoginNameLengthErrorMsg");
                    e.Handled = true;
                    return false;
                }
            }
            // Length is checked apart from the pattern so a wrong length gets its own message; for
            // example "abc12!" has six characters, passes here and fails the pattern below because
            // of its symbol.
            if (_passWord == null || _passWord.Length < 6 || _passWord.Length > 20)
            {
                MessageDialogView.ShowWarning(this.SelfView, "PasswordLengthErrorMsg");
                e.Handled = true;
                return false;
            }
            if (!Regex.IsMatch(_passWord, "^[a-zA-Z0-9]{6,20}$"))
            {
                MessageDialogView.ShowWarning(this.SelfView, "PasswordFormatErrorMsg");
                e.Handled = true;
                return false;
            }
            return true;
        }
        public override void Save()
        {
            // Marking the save first lets IsPasswordNull turn true and refresh its binding before
            // the early return.
            _isSaved = true;
            NotifyOfPropertyChange(() => IsPasswordNull);

            if (IsPasswordNull)
            {
                return;
            }
            if (DetailViewModelMode != DetailViewModelMode.New)
            {
                return;
            }
            this.QuabevoRequest(
                () =>
                {
                    CurrentInfo.Password = _passWord;
                    var result = QuabevoRequestInfo.QuabevoChildAccountRequestInfo.SaveNew(CurrentInfo);

                    //保存成功后，会立即返回result，此时添加成功等待3s
                    Thread.Sleep(3000);
                    return result;
                },
                x =>
                {
                    this._savedSuccess = true;
                    // The new id is read from the response's Result converted to long.
                    CurrentInfo.Id = x.SaftyGetProperty<long, QuabevoDataResultResponse>(ar => ar.Result.SafelyConvertTo<long>());
                    this.TryClose();
                },
                ScreenViewModelExtension.RequestErrorType.Save);
        }
    }
}
