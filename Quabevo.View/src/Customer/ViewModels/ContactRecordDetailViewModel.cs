/*
 * Edits a customer's contact record in a detail view, in either New or Modify mode. LoadNewInfo
 * takes the customer from AnotherInfo and builds a fresh record dated now, while LoadModifyInfo
 * loads through the base class. Both then subscribe to the record's change notifications so that
 * edits invoke _hasChangedAction. OnSave picks the new or edit request by mode. On success it
 * shows a message, hands the saved record to ActionWhenTryClose and closes. Enter key presses are
 * swallowed.
 */
#region using

using System;
using System.ComponentModel;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Caliburn.Micro;

#endregion

namespace Quabevo.View.Customer.ViewModels
{
    public class ContactRecordDetailViewModel
        : DetailViewModel<ContactRecordInfo>,
          IContactRecordDetailViewModel
    {
        /// <summary>
        /// Captured in LoadNewInfo; in New mode OnSave reads its CustomerNo, so LoadNewInfo must
        /// run before a new record is saved.
        /// </summary>
        private CustomerInfo _customerInfo;

        #region Properties

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from the customer list manager on every access rather than stored.
                return ClassFactory.GetInstance<ICustomerListManagerViewModel>().ContainerViewModel;
            }
        }
        #endregion

        #region DetailViewModel Property

        protected override void OnInitialize()
        {
            DisplayName = GetLanguageValue("ContactRecord");
            base.OnInitialize();
        }

        #endregion

        #region DetailViewModel Method

        protected override void AddSubscribeNotify()
        {
            base.AddSubscribeNotify();
            // Each change on the current record invokes _hasChangedAction; this is subscribed for
            // the object loaded at that moment.
            CurrentInfo.SubscribeNotify((sender, e) => _hasChangedAction.Invoke(), this);
        }

        /// <summary>
        /// 加载新增数据
        /// </summary>
        public override void LoadNewInfo()
        {
            // The as cast yields null when AnotherInfo is not a CustomerInfo.
            _customerInfo = AnotherInfo as CustomerInfo;
            CurrentInfo = new ContactRecordInfo
            {
                ContactDate = DateTime.Now
            };

            // Subscribes on the freshly created record before the base class finishes loading.
            AddSubscribeNotify();
            base.LoadNewInfo();
        }

        /// <summary>
        /// 加载修改数据
        /// </summary>
        public override void LoadModifyInfo()
        {
            //按照接口返回数据加载来做
            base.LoadModifyInfo();
            //添加对象的更改通知
            AddSubscribeNotify();
        }

        protected override void OnSave()
        {
            this.QuabevoRequest
                (() =>
                    {
                        // New mode sends the customer number along with the record; Modify mode
                        // sends only the record.
                        if (DetailViewModelMode == DetailViewModelMode.New)
                        {
                            return
                                    QuabevoCustomerRequestInfo.SaveNewContactRecord(_customerInfo.CustomerNo, CurrentInfo);
                        }
                        if (DetailViewModelMode == DetailViewModelMode.Modify)
                        {
                            return QuabevoCustomerRequestInfo.SaveEditContactRecord(CurrentInfo);
                        }
                        // Any other mode produces no request.
                        return null;
                    },
                 (resultInfo) =>
                        {
                            _savedSuccess = true;
                            // The success text depends on the mode: New gets the new-success
                            // message, and every other mode gets the modify one.
                            var messageContent = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully");

                            ContainerViewModel.MessagePopUpPanel.Show(messageContent);

                            //查看窗体是否是激活的,不是的时候不需要加载焦点锁定。临时跳过，也可以使用IActivate接口的IsActive
                            while (true)
                            {
                                // The loop body runs at most once. If the container is inactive,
                                // it only calls TryClose and skips the callback and the
                                // deactivation.
                                if (!((IActivate)ContainerViewModel).IsActive)
                                {
                                    this.TryClose();
                                    return;
                                }

                                // _savedSuccess was just set to true, so the callback receives
                                // CurrentInfo. Clearing it afterwards makes it fire only once.
                                if (ActionWhenTryClose != null)
                                    ActionWhenTryClose(_savedSuccess ? CurrentInfo : null);
                                ActionWhenTryClose = null;

                                // Deactivates this view model and then closes the container's
                                // selection content.
                                this.TryDeactivate(true);
                                ContainerViewModel.CloseSelectionContentControl();
                                break;
                            }
                        });

        }

        /// <summary>
        /// 取消数据维护
        /// </summary>
        public override void Cancel()
        {
            //判断是否可以离开当前页面
            if (null != ContainerViewModel && !this.CanLeave())
                return;
            // Reached when there is no container, or when CanLeave allows leaving.
            this.TryClose();
        }

        #endregion

        public void KeyDown(KeyEventArgs e)
        {
            // 之前该画面有Enter保存快捷键功能，但是客人反馈会导致误操作，所以取消该功能。
            // 改为按Enter之后的命令执行为空。
            if (e.Key == Key.Return)
            {
                // Marking Enter as handled makes the key do nothing here.
                e.Handled = true;
            }
        }
    }
}
