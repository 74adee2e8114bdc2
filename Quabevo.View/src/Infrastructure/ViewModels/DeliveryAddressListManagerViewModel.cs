/*
 * Manages the list of delivery addresses: it fetches them through QuabevoAddressRequestInfo, shows
 * them in a filterable collection view, and opens a detail view model as a child view for adding
 * or editing. Add, modify and delete all end the same way, by clearing SearchString, reloading the
 * whole list through LoadData, showing a popup message and calling UpdateModuleListAction if one
 * is set. SetMainAddress instead reloads and keeps the current search. _quabevoListResponse holds
 * the last list response, written by the fetch delegate and read by the completion delegate that
 * builds the view.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Infrastructure;

namespace Quabevo.View.Infrastructure.ViewModels
{
    internal class DeliveryAddressListManagerViewModel :
        ListManagerViewModel<DeliveryAddress>,
        IDeliveryAddressListManagerViewModel
    {
        /// <summary>
        /// Last list response; LoadData and SetMainAddress overwrite it on each fetch and build the
        /// collection from its Infos.
        /// </summary>
        private QuabevoAddressListResponse _quabevoListResponse;

        public override string DisplayName
        {
            get
            {
                // Always the localized "AddressManage" text; a value given to the setter goes to
                // the base but is not read here.
                return ScreenViewModel.GetLanguageValue("AddressManage");
            }
            set
            {
                base.DisplayName = value;
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            LoadData();
        }

        public void LoadData()
        {
            _quabevoListResponse = null;

            this.QuabevoRequest(() =>
            {
                _quabevoListResponse = QuabevoAddressRequestInfo.GetList();
                return _quabevoListResponse;
            },
            x =>
            {
                // Reads the field the fetch delegate filled rather than x, and wraps Infos in a
                // new ObservableCollection so the view is rebuilt from scratch on every load.
                var infoCollection = new System.Collections.ObjectModel.ObservableCollection<DeliveryAddress>(_quabevoListResponse.Infos);

                this.InitInfoCollectionView(infoCollection, null);
            });
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // && binds tighter than ||, so this returns when a key other than Return was pressed
            // or there is no view yet, while a call with no event, as SetMainAddress makes,
            // filters at once; for example typing "a" does nothing and Enter applies SearchString.
            if (e != null && e.Key != Key.Return || InfoCollectionView == null)
            {
                return;
            }

            // An empty or null SearchString removes the filter so every address shows.
            if (string.IsNullOrEmpty(SearchString))
                InfoCollectionViewFilter(null);
            else
            {
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, DeliveryAddress>(info => info.ReceiverDetailAdress.CompareContains(SearchString)));
            }

            base.FilterInfos(e);
        }

        public override void New()
        {
            var viewModel = ClassFactory.GetInstance<IDeliveryAddressDetailViewModel>();
            // null means there is no record to edit; NewCompleted receives what the detail view
            // hands back.
            viewModel.Init(null, NewCompleted);

            ActivateItem(viewModel);
            OpenChildView();
        }

        public override void Modify()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
            {
                return;
            }

            var viewModel = ClassFactory.GetInstance<IDeliveryAddressDetailViewModel>();
            // The lambda captures the selected address so ModifyCompleted gets it alongside the
            // result.
            viewModel.Init(currentInfo, x => ModifyCompleted(x, currentInfo));

            ActivateItem(viewModel);
            OpenChildView();
        }

        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();

            if (currentInfo == null)
            {
                return;
            }

            // Only a No answer stops the delete; any other result goes on to the request.
            if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.YesNo) == MessageDialogResult.No)
            {
                return;
            }

            this.QuabevoRequest(() =>
            {
                return QuabevoAddressRequestInfo.Delete(currentInfo.Id);
            },
            x =>
            {
                SearchString = null;
                LoadData();
                MessagePopUpPanel.Show("Message_DeleteSuccessfully");

                if (UpdateModuleListAction != null)
                {
                    UpdateModuleListAction();
                }
            });
        }

        public void NewCompleted(object obj)
        {
            CloseChildView();

            // The child view is closed first in every case; anything handed back that is not a
            // DeliveryAddress, such as null, ends here with no reload or message.
            var config = obj as DeliveryAddress;

            if (config == null)
            {
                return;
            }

            SearchString = null;
            LoadData();
            MessagePopUpPanel.Show("AddedSuccessfully");

            if (UpdateModuleListAction != null)
            {
                UpdateModuleListAction();
            }
        }

        public void ModifyCompleted(object obj, DeliveryAddress currentInfo)
        {
            CloseChildView();

            var config = obj as DeliveryAddress;

            if (config == null)
            {
                return;
            }

            SearchString = null;
            LoadData();
            MessagePopUpPanel.Show("Message_ModifySuccessfully");

            if (UpdateModuleListAction != null)
            {
                UpdateModuleListAction();
            }
        }

        public void SetMainAddress(DeliveryAddress currentInfo)
        {
            // mainInfo is compared by reference; if no address is main, or another one is, the
            // user is asked to confirm.
            var mainInfo = Infos.FirstOrDefault(x => x.IsMain);

            if (mainInfo != null && mainInfo == currentInfo)
            {
                return;
            }

            if (MessageDialogView.ShowWarning(SelfView, "DoOrNotCommonAddress", MessageDialogButton.YesNo) == MessageDialogResult.Yes)
            {
                this.QuabevoRequest(() =>
                                 QuabevoAddressRequestInfo.IsMain(currentInfo.Id),
                                 x =>
                                 {
                                     // The list is fetched again only after IsMain completes, so
                                     // the rebuilt view shows the flags after the change.
                                     this.QuabevoRequest(() =>
                                     {
                                         _quabevoListResponse = QuabevoAddressRequestInfo.GetList();
                                         return _quabevoListResponse;
                                     },
                                     _ =>
                                     {
                                         MessagePopUpPanel.Show("SetSuccessfully");
                                         var infoCollection = new System.Collections.ObjectModel.ObservableCollection<DeliveryAddress>(_quabevoListResponse.Infos);

                                         InitInfoCollectionView(infoCollection, null);

                                         // Unlike the other paths, SearchString is kept here, so
                                         // FilterInfos with no event reapplies the user's current
                                         // search to the rebuilt view.
                                         FilterInfos();
                                     });
                                 },
                                 ScreenViewModelExtension.RequestErrorType.Default);
            }
        }

        /// <summary>
        /// Optional callback set by the owner; invoked after each successful add, modify or delete,
        /// but not after SetMainAddress.
        /// </summary>
        public Action UpdateModuleListAction { get; set; }
    }
}
