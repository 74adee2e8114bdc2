/*
 * Shows and manages the contact records of one customer. Init stores the customer and loads its
 * records from the server by customer number into the list. New and Modify open a contact-record
 * detail view model in the customer list's container. Delete removes the selected record after the
 * user confirms. After any change, both this list and the customer list reload, so Init must run
 * before any of them, because each one reads the stored customer.
 */
using System.ComponentModel;
using Quabevo.View.Interface;
using Quabevo.Data.Entity;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Home;
using System.Collections.ObjectModel;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.Customer.ViewModels
{
    public class ContactRecordListManagerViewModel : ListManagerViewModel<ContactRecordInfo>, IContactRecordListManagerViewModel
    {
        #region DisplayName

        /// <summary>
        /// The getter always returns the localized "ContactRecord" text and never reads the base
        /// value, so a value written through the setter has no effect on what this property
        /// returns.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return ScreenViewModel.GetLanguageValue("ContactRecord");
            }
            set
            {
                base.DisplayName = value;
            }
        }
        #endregion

        #region Properties

        private CustomerInfo _customerInfo;

        /// <summary>
        /// The container is taken from the customer list manager each time, so detail views opened
        /// from here appear in the same container as the customer list.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<ICustomerListManagerViewModel>().ContainerViewModel;
            }
        }

        #endregion

        #region Init & LoadData

        /// <summary>
        /// Every later request reads _customerInfo, so calling LoadData, New or Modify before Init
        /// dereferences a null customer.
        /// </summary>
        public void Init(CustomerInfo billInfo)
        {
            _customerInfo = billInfo;
            LoadData();
        }

        public void LoadData()
        {
            // The first lambda builds the request, keyed by the stored customer's number, and the
            // second handles the reply; the list is rebuilt from a fresh copy of the response's
            // Infos each time.
            this.QuabevoRequest(
                () => { return QuabevoRequestInfo.QuabevoCustomerRequestInfo.GetContactRecordList(_customerInfo.CustomerNo); },
                x =>
                {
                    x.SaftyInvoke<QuabevoCustomerContactRecordListResponse>(quabevoResponse =>
                    {
                        ObservableCollection<ContactRecordInfo> collection =
                            new ObservableCollection<ContactRecordInfo>(quabevoResponse.Infos);
                        InitInfoCollectionView(collection, null);
                    });
                });
        }
        #endregion

        #region Method

        [Authority(Module = ModuleAuthority.Customer_New)]
        public override void New()
        {
            // The mode is set before Init, and the callback passed to Init runs when the detail
            // view reports a result; anything that is not a ContactRecordInfo, null included,
            // leaves both lists untouched.
            IContactRecordDetailViewModel detailViewModel = ClassFactory.GetInstance<IContactRecordDetailViewModel>();
            detailViewModel.DetailViewModelMode = DetailViewModelMode.New;
            detailViewModel.Init(_customerInfo, info =>
            {
                //加载自身
                if (info as ContactRecordInfo == null)
                {
                    return;
                }

                LoadData();

                //加载CustomerList
                ClassFactory.GetInstance<ICustomerListManagerViewModel>().RetryLoadData();
            });
            ContainerViewModel.ActivateItem2(detailViewModel);
        }

        [Authority(Module = ModuleAuthority.Customer_Modify)]
        public override void Modify()
        {
            // Without a selected row, nothing is requested and no detail view opens.
            ContactRecordInfo curInfo = this.GetCurrentInfo();
            if (curInfo == null) return;

            // The record is fetched again from the server, and the detail view edits that
            // response's Info, not the row object shown in the list.
            this.QuabevoRequest(
                () => { return QuabevoRequestInfo.QuabevoCustomerRequestInfo.GetDetailContactRecord(curInfo); },
                x =>
                {
                    x.SaftyInvoke<QuabevoCustomerContactRecordDetailResponse>(quabevoResponse =>
                    {
                        IContactRecordDetailViewModel detailViewModel = ClassFactory.GetInstance<IContactRecordDetailViewModel>();
                        detailViewModel.DetailViewModelMode = DetailViewModelMode.Modify;
                        detailViewModel.Init(quabevoResponse.Info, info =>
                        {
                            //加载自身
                            if (info as ContactRecordInfo == null)
                            {
                                return;
                            }

                            LoadData();

                            //加载CustomerList
                            ClassFactory.GetInstance<ICustomerListManagerViewModel>().RetryLoadData();
                        });
                        // The detail view is activated both in this view model and in the shared
                        // container before the selection panel is opened.
                        this.ActivateItem(detailViewModel);
                        ContainerViewModel.ActivateItem2(detailViewModel);
                        ContainerViewModel.OpenSelectionContentControl();//打开 Selection 菜单栏
                    });
                }
                );
        }

        [Authority(Module = ModuleAuthority.Customer_Delete)]
        public override void Delete()
        {
            ContactRecordInfo curInfo = this.GetCurrentInfo();
            if (curInfo == null) return;

            // Only an explicit No cancels the delete; any other dialog result goes on to the
            // request.
            if (MessageDialogView.ShowWarning(this.SelfView, "Message_ConfirmDelete?", MessageDialogButton.YesNo) == MessageDialogResult.No)
            {
                return;
            }

            this.QuabevoRequest(
                () => { return QuabevoRequestInfo.QuabevoCustomerRequestInfo.DeleteContactRecord(curInfo); },
                x =>
                {
                    // The success handler does not inspect the response; it shows the message,
                    // then reloads this list and the customer list.
                    this.ContainerViewModel.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                    LoadData();
                    //加载CustomerList
                    ClassFactory.GetInstance<ICustomerListManagerViewModel>().RetryLoadData();
                });

        }

        #endregion
    }
}
