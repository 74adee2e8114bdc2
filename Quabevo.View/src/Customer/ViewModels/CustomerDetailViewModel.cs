/*
 * Creates, edits and reads one customer. For a new customer, LoadNewInfo fetches the province list
 * and the server's new-customer template in one request. It then builds a fresh CustomerInfo,
 * copying the name and contact fields when AnotherInfo is a CustomerInfo, and makes sure there is
 * one address row. For an existing customer, LoadRelativeEntity fetches its detail and custom
 * properties. Saving checks the name, asks for confirmation when account text is bound, drops
 * empty address rows and sends SaveNew or SaveEdit. It then stores the continue-new setting,
 * refreshes the customer list, and either starts another new customer or closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoEnum;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.SystemAdminParam;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Common;
using Quabevo.View.Interface.Infrastructure;
using Caliburn.Micro;
using Quabevo.View.Customer.Views;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Customer.ViewModels
{
    internal class CustomerDetailViewModel : DetailViewModel<CustomerInfo>, ICustomerDetailViewModel
    {
        public CustomerDetailViewModel()
        {
            // Titles for the new, edit and read modes, taken from the language resources.
            _newDiaplayName = GetLanguageValue("CreateCustomer");
            _modifyDiaplayName = GetLanguageValue("EditCustomer");
            _readDiaplayName = GetLanguageValue("ReadCustomer");

            // Keys "0" to "2" map to the three openness levels offered for the authority setting.
            // The change notice tells any bindings already made to read the filled dictionary.
            AuthoritySettingList = new Dictionary<string, string>();
            AuthoritySettingList["0"]= "全开放";
            AuthoritySettingList["1"] = "部分开放";
            AuthoritySettingList["2"] = "不开放";
            NotifyOfPropertyChange(() => AuthoritySettingList);
        }

        #region Property

        public IDictionary<string, string> AuthoritySettingList{get;set;}

        protected override CustomPropType CustomPropModuleType
        {
            get
            {
                return CustomPropType.CustomerCustomPropInfo;
            }
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Returns the container that shows the customer list, so success messages and
                // navigation after saving go through that container.
                return ClassFactory.GetInstance<ICustomerListManagerViewModel>().ContainerViewModel;
            }
        }

        #region 省市列表
        /// <summary>
        /// Filled inside the LoadWillNew request. City lists are loaded per address by
        /// ProvinceSelectedChanged instead.
        /// </summary>
        private IList<SysAdminParameter> _provinceList;
        public IList<SysAdminParameter> ProvinceList
        {
            get { return _provinceList; }
            set
            {
                this._provinceList = value; NotifyOfPropertyChange(() => ProvinceList);
            }
        }
        #endregion

        #region 提示文字相关属性

        private bool _isDisplayWarnText;
        public bool IsDisplayWarnText
        {
            get { return _isDisplayWarnText; }
            set { this._isDisplayWarnText = value; NotifyOfPropertyChange(() => IsDisplayWarnText); }
        }

        private string _warningText;
        public string WarningText
        {
            get { return _warningText; }
            set { this._warningText = value; NotifyOfPropertyChange(() => WarningText); }
        }

        /// <summary>
        /// Set to true only in LoadNewInfo, so the continue-new option is shown once a new customer
        /// has been prepared.
        /// </summary>
        private bool _isDisplayContinueNew;

        public bool IsDisplayContinueNew
        {
            get { return _isDisplayContinueNew; }
            set { _isDisplayContinueNew = value; NotifyOfPropertyChange(() => IsDisplayContinueNew); }
        }

        #endregion

        #region IsNewAgain
        /// <summary>
        /// Read from AppSetting when the view loads and written back after each successful save.
        /// When it is true after creating a customer, NavigateView starts another new customer
        /// instead of closing.
        /// </summary>
        private bool _newAgain;
        /// <summary>
        /// true新增继续, false关闭界面
        /// </summary>
        public bool NewAgain
        {
            get { return _newAgain; }
            set { _newAgain = value; NotifyOfPropertyChange(() => NewAgain); }
        }
        #endregion

        #endregion

        #region Override

        protected override void AddSubscribeNotify()
        {
            base.AddSubscribeNotify();
            // Every property change raised by CurrentInfo runs _hasChangedAction. The subscription
            // is tied to the object that was current at the time of the call.
            CurrentInfo.SubscribeNotify(new Action<object, System.ComponentModel.PropertyChangedEventArgs>((sender, e) =>
            {
                _hasChangedAction();
            }), this);
        }

        public override void LoadNewInfo()
        {
            base.LoadNewInfo();
            // CurrentInfo is replaced inside the callback, which runs after LoadWillNew has
            // already set the custom properties from the response.
            LoadWillNew(new Action<QuabevoCustomerWillNewResponse>((quabevoResponse) =>
            {
                CurrentInfo = new CustomerInfo();
            
                // NavigateView sets AnotherInfo to null before starting another new customer, so a
                // continued new entry starts with blank fields.
                var cAnother = AnotherInfo as CustomerInfo;

                if (cAnother != null)
                {
                    CurrentInfo.CustomerName = cAnother.CustomerName;
                    CurrentInfo.ContacterName = cAnother.ContacterName;
                    CurrentInfo.ContacterTelNo = cAnother.ContacterTelNo;
                }

                NotifyOfPropertyChange(() => CurrentInfo);

                this.IsDisplayContinueNew = true;
                // Makes sure there is one address row so the address controls have something to
                // bind to, the same rule LoadRelativeEntity applies.
                if (CurrentInfo != null && CurrentInfo.UIAddressInfos.Count == 0)
                {
                    CurrentInfo.UIAddressInfos.Add(new CustomerAddress());
                }
                // Must follow the replacement of CurrentInfo, because a subscription on the old
                // object does not cover the new one.
                AddSubscribeNotify();
            }));
        }

        private void LoadWillNew(Action<QuabevoCustomerWillNewResponse> requestCompleted)
        {
            // The first delegate fetches and assigns the province list, then sends WillNew. The
            // second delegate handles the response.
            this.QuabevoRequest(new Func<QuabevoResponseInfoBase>(() =>
                {
                    QuabevoSysAdminParameterListResponse provinceResp = QuabevoSysAdminParamRequestInfo.GetProvinceList();
                    ProvinceList = provinceResp.Infos;
                    return QuabevoCustomerRequestInfo.WillNew();
                }), new Action<QuabevoResponseInfoBase>(x => x.SaftyInvoke<QuabevoCustomerWillNewResponse>(quabevoResponse =>
                    {
                        InitCustomProps(quabevoResponse.CustomProps);
                        // requestCompleted is optional; with null, only the custom properties are
                        // set.
                        if (requestCompleted != null)
                        {
                            requestCompleted(quabevoResponse);
                        }
                    })));
        }

        private void InitCustomProps(IList<CustomPropInfo> customProps)
        {
            // Both collections are rebuilt from the same list, so index i of CustomPropertyNames
            // is the name of CustomPropInfos[i]. OpenCustomPropSelectionChildView relies on that
            // pairing. A null customProps throws at this point.
            this.CustomPropInfos = new ObservableCollection<CustomPropInfo>(customProps);
            this.CustomPropertyNames = new ObservableCollection<string>(customProps.Select(s => s.PropName));
            HandleCustomRemoveButtonState();
        }

        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            // The object passed in supplies only the CustomerNo for the request; the server's
            // detail then replaces it.
            this.CurrentInfo = obj as CustomerInfo;
            this.QuabevoRequest(() => QuabevoCustomerRequestInfo.GetDetail(this.CurrentInfo.CustomerNo), x => x.SaftyInvoke<QuabevoCustomerDetailResponse>(quabevoResponse =>
            {
                this.CurrentInfo = quabevoResponse.Data.Info;
                // Remembers the account as it was loaded, so on edit OnSave asks for confirmation
                // only when the account has been changed.
                this._quabevoAccountFromEdit = CurrentInfo.QuabevoAccount;
                //运送目的地新增时不能是空的，否则控件无法正确绑定
                if (CurrentInfo.UIAddressInfos.Count < 1)
                {
                    // The base class exposes no address row for an existing customer with no
                    // addresses, so an empty one is added.
                    CurrentInfo.UIAddressInfos.Add(new CustomerAddress());
                }
                if (this.DetailViewModelMode == DetailViewModelMode.Modify)
                {
                    // In modify mode, each address gets its city list loaded, one request per
                    // address, and its city matched against that list.
                    CurrentInfo.UIAddressInfos.Foreach(addressInfo => ProvinceSelectedChanged(addressInfo));
                }
                InitCustomProps(quabevoResponse.Data.CustomProps);
                if (requestCompleted != null)
                {
                    requestCompleted();
                }
            }));
        }
        public override void RetryLoadData()
        {
            // Any mode other than New, including read mode, retries through LoadModifyInfo.
            if (this.DetailViewModelMode == DetailViewModelMode.New)
            {
                LoadNewInfo();
            }
            else
            {
                LoadModifyInfo();
            }
        }


        protected override void OnActivate()
        {
            base.OnActivate();
            // Clears the empty-name tip left from an earlier save attempt each time the screen is
            // activated.
            IsDisplayWarnText = false;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            AppSetting setting = AppSetting.LoadData();
            // Restores the continue-new choice saved by an earlier successful save.
            NewAgain = setting.DetilCustomerNewAgain;
        }

        public void ProvinceSelectedChanged(CustomerAddress address)
        {
            try
            {
                // Fetches the cities of the address's province. A saved CityKey found in the list
                // keeps that city. If the province changed and the key is missing, the first city
                // is taken, and its key and text are written back. A null or empty list leaves the
                // city fields as they were. Any exception is swallowed, so it never reaches the
                // caller.
                QuabevoSysAdminParameterListResponse cityResp = QuabevoSysAdminParamRequestInfo.GetCityList(address.ProvinceKey);
                address.CityList = cityResp.Infos;
                if (address.CityList != null && address.CityList.Any())
                {
                    var city = address.CityList.FirstOrDefault(x => x.ParameterKey == address.CityKey) ?? address.CityList.FirstOrDefault();
                    if (city == null)
                    {
                        return;
                    }
                    address.CityKey = city.ParameterKey;
                    address.CityText = city.ParameterValue;
                }
            }
            catch (Exception)
            {
            }
        }

        #region 新增继续

        private bool _isNameSame;

        public bool IsNameSame
        {
            get { return _isNameSame; }
            set { _isNameSame = value; NotifyOfPropertyChange(() => IsNameSame); }
        }
        #endregion

        #endregion

        #region Validate

        /// <summary>
        /// The account value at load time; it stays null for a new customer.
        /// </summary>
        private string _quabevoAccountFromEdit;

        protected override void OnBeforeValidate() {
            // Every validation pass first checks the account with the server. That check also sets
            // _bindQuabevoAccountText, which OnSave reads.
            ValidateQuabevoAccount(); 
        }
        #endregion

        #region Save

        protected override void OnSave()
        {
            // An empty name stops the save and shows the tip beside the name.
            IsDisplayWarnText = string.IsNullOrWhiteSpace(CurrentInfo.CustomerName);
            if (IsDisplayWarnText)
                return;
            // Trimmed only after the blank check, so "  ab  " is saved as "ab".
            CurrentInfo.CustomerName = CurrentInfo.CustomerName.Trim();
            // Validation errors stop the save after the name has been trimmed.
            if (this.HasError)
                return;
            if (_bindQuabevoAccountText.IsNotNullOrEmpty())
            {
                // In New mode the confirmation appears whenever bound text exists. Otherwise it
                // appears only when the account differs from the one loaded. Cancel stops the
                // save, and any other answer continues.
                if (DetailViewModelMode == DetailViewModelMode.New || (DetailViewModelMode != DetailViewModelMode.New && this._quabevoAccountFromEdit != CurrentInfo.QuabevoAccount))
                {
                    MessageDialogResult quabevoMessage = MessageDialogView.ShowWarning(base.SelfView, _bindQuabevoAccountText);
                    if (quabevoMessage == MessageDialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            //提交之前处理省市为空的情况
            CurrentInfo.AddressInfos =
                CurrentInfo.UIAddressInfos.Where(addressInfo => !addressInfo.IsEmpty).ToList().ToObservableCollection();
            // In read mode neither branch applies, and the delegate returns null.
            this.QuabevoRequest(() =>
                {
                    if (this.DetailViewModelMode == DetailViewModelMode.New)
                    {
                        //请求BLL
                        return QuabevoCustomerRequestInfo.SaveNew(CurrentInfo);
                    }
                    else if (this.DetailViewModelMode == DetailViewModelMode.Modify)
                    {
                        return QuabevoCustomerRequestInfo.SaveEdit(CurrentInfo);
                    }
                    return null;
                }, x =>
                {
                    // Marks the save as successful before navigation, which may close this screen.
                    this._savedSuccess = true;
                    if (this.DetailViewModelMode == DetailViewModelMode.New)
                    {
                        // Only a new customer takes its number from the server's add response; on
                        // edit the existing number stays.
                        this.CurrentInfo.CustomerNo = x.SaftyGetProperty<string, QuabevoAddResponse>(adr => adr.PrimaryNo);
                    }
                    //保存窗体设置
                    var setting = AppSetting.LoadData();
                    setting.DetilCustomerNewAgain = this.NewAgain;
                    setting.SaveData(); 
                    // Reloads the customer list so the saved record appears there before
                    // navigating back.
                    ClassFactory.GetInstance<ICustomerListManagerViewModel>().InitData();
                    NavigateView();
                }, ScreenViewModelExtension.RequestErrorType.Save);
        }
        private void NavigateView()
        {
            // Chooses the success message by mode: New gives the new-success text, and any other
            // mode gives the modify-success text.
            var message = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New
                                      ? "Message_NewSuccessfully"
                                      : "Message_ModifySuccessfully");
            this.ContainerViewModel.MessagePopUpPanel.Show(message);
            // Continue-new applies only to creation, so after an edit the screen closes even when
            // NewAgain is true.
            if (NewAgain && DetailViewModelMode == DetailViewModelMode.New)
            {
                AnotherInfo = null;
                DetailViewModelMode = DetailViewModelMode.New;
                this.LoadNewInfo();
            }
            else
            {
                // Both branches close this screen; the customer list is shown in the container
                // afterwards only when the container is active.
                if (!this.ContainerViewModel.IsActive)
                {
                    this.TryClose();
                }
                else
                {
                    this.TryClose();
                    var instance = ClassFactory.GetInstance<ICustomerListManagerViewModel>();
                    this.ContainerViewModel.ShowScreenInMe(instance);
                }
            }
        }
        #endregion

        #region Property Button

        public override void OpenCustomPropSelectionChildView(int index)
        {
            // The index must fall within CustomPropInfos. For example, with 3 properties, index 3
            // needs a Count of at least 4, so it returns here.
            if (CustomPropInfos == null || CustomPropInfos.Count < index + 1)
            {
                return;
            }

            var viewmodel = ClassFactory.GetInstance<ICustomPropDetailViewModel>();
            viewmodel.LoadModify(this.CustomPropInfos[index], new Action<object>(x =>
            {
                // The child view closes on every callback, before the selection is checked.
                this.CloseChildView();
                var selectedInfo = x as CustomPropInfo;
                if (selectedInfo == null)
                {
                    return;
                }

                // Checked again because InitCustomProps can replace the collections while the
                // child view is open.
                if (this.CustomPropInfos.Count > index)
                {
                    this.CustomPropInfos[index].PropName = selectedInfo.PropName;
                    CustomPropertyNames[index] = selectedInfo.PropName;
                }
                // Refreshes the remove-button state after a rename, just as InitCustomProps does
                // after a rebuild.
                HandleCustomRemoveButtonState();
                this.MessagePopUpPanel.Show("Message_ModifySuccessfully");
            }));
            // Made this screen's active item before OpenChildView shows it.
            this.ActivateItem(viewmodel);
            this.OpenChildView();
        }

        public void AddAddress()
        {
            if (CurrentInfo != null)
            {
                // Each new row starts empty. Rows still empty at save time are dropped by the
                // IsEmpty filter in OnSave.
                CurrentInfo.UIAddressInfos.Add(new CustomerAddress());
            }
        }

        public void RemoveAddress(CustomerAddress address)
        {
            if (CurrentInfo != null)
            {
                // Removing the last row leaves none, and nothing here adds one back.
                CurrentInfo.UIAddressInfos.Remove(address);
            }
        }

        #endregion

        #region Quabevo Account

        /// <summary>
        /// Set by ValidateQuabevoAccount when the server accepts the account. Non-empty text makes
        /// OnSave ask for confirmation before saving.
        /// </summary>
        private string _bindQuabevoAccountText;

        private bool _isQuabevoAccountValidate;
        public bool IsQuabevoAccountValidate
        {
            get { return _isQuabevoAccountValidate; }
            set
            {
                _isQuabevoAccountValidate = value;
                NotifyOfPropertyChange(() => IsQuabevoAccountValidate);
            }
        }

        private string _quabevoAccountValidateMsg;
        public string QuabevoAccountValidateMsg
        {
            get { return _quabevoAccountValidateMsg; }
            set
            {
                _quabevoAccountValidateMsg = value;
                NotifyOfPropertyChange(() => QuabevoAccountValidateMsg);
                // Only non-empty text raises the flag; an empty message leaves the flag as it was.
                if (value.IsNotNullOrEmpty())
                {
                    this.IsQuabevoAccountValidate = true;
                }
            }
        }

        public void QuabevoAccountChanged()
        {
            
        }

        public void ValidateQuabevoAccount()
        {
            // With no customer or no account, the flag is cleared and the server check is skipped.
            if (CurrentInfo == null || CurrentInfo.QuabevoAccount.IsNullOrEmpty())
            {
                IsQuabevoAccountValidate = false;
                return;
            }
            // A new customer sends null for the customer number, and an edit sends its own number.
            QuabevoDataResultResponse abilResponse = QuabevoLoginRequestInfo.CheckQuabevoAccount(CurrentInfo.QuabevoAccount, (int)QuabevoSysType.SendSide, DetailViewModelMode == DetailViewModelMode.New ? null : CurrentInfo.CustomerNo);
            if (abilResponse != null)
            {
                // Code "0" means the account can be used: an earlier rejection's flag is cleared and
                // its Result becomes the text shown for confirmation on save. Any other code shows
                // ErrMsg. A null response changes nothing.
                if (abilResponse.ReturnCode == "0")
                {
                        IsQuabevoAccountValidate = false;
                        _bindQuabevoAccountText = abilResponse.Result != null ? abilResponse.Result.ToString() : string.Empty ;
                }
                else
                {
                    QuabevoAccountValidateMsg = abilResponse.ErrMsg;
                }
            }
        }
        #endregion
    }
}
