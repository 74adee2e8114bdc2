/*
 * Lets the user pick which sub-accounts are assigned to one supplier, customer or store room. Init
 * records the kind of entity, the entity and a completion callback; LoadData and Save then branch
 * on that kind to call the matching request, with store room as the fallback for any other kind.
 * Selection is kept on each account's IsSelected flag, which Save reads to build the list of
 * encrypted user ids sent to the server. The callback receives the entity after a successful save,
 * or null after Cancel or an empty list. Sub-accounts can also be added or given authority from
 * here, and both paths reload the list afterwards.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Authority;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Core.Container;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class ChildAccountMultiSelectionListManagerViewModel : ChildAccountListManagerViewModel, IChildAccountMultiSelectionListManagerViewModel
    {
        #region Properties
        private StoreRoomInfo _storeRoomInfo;
        private SupplierInfo _supplierInfo;
        private CustomerInfo _customerInfo;

        /// <summary>
        /// The getter always returns the localized prompt; a value passed to the setter goes to the
        /// base but is not read back here.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return GetLanguageValue("PleaseChoosChildAccount");
            }
            set
            {
                base.DisplayName = value;
            }
        }

        private Action<object, string> _completedAction;
        private AssignChildAccountType _assignChildAccountType;

        private bool _isHideAccordingAssignMsg;
        /// <summary>
        /// Set true only by Init for the store-room kind; setting it raises a change notice for
        /// InfoCollectionView alone.
        /// </summary>
        public bool IsHideAccordingAssignMsg
        {
            get
            {
                return _isHideAccordingAssignMsg;
            }
            set
            {
                _isHideAccordingAssignMsg = value;
                NotifyOfPropertyChange(() => this.InfoCollectionView);
            }
        }
        #endregion Properties

        /// <summary>
        /// This overload is the only place that sets _assignChildAccountType, so it must be the one
        /// called before LoadData or Save; the per-entity Init overloads store only the entity and
        /// callback.
        /// </summary>
        public void Init(AssignChildAccountType type, NotifyEntity info, Action<object, string> action)
        {
            _assignChildAccountType = type;
            switch (type)
            {
                case AssignChildAccountType.Supplier:
                    Init(info as SupplierInfo, action);
                    break;
                case AssignChildAccountType.Customer:
                    Init(info as CustomerInfo, action);
                    break;
                case AssignChildAccountType.StoreRoom:
                    IsHideAccordingAssignMsg = true;
                    Init(info as StoreRoomInfo, action);
                    break;
                default:
                    Init(info as StoreRoomInfo, action);
                    break;
            }
        }

        #region Overrides
        public override void LoadData()
        {
            this.SearchString = string.Empty;
            this.QuabevoRequest(
            () =>
            {
                // The entity for the chosen kind must already be set, since its Id is read here.
                switch (_assignChildAccountType)
                {
                    case AssignChildAccountType.Supplier:
                        return QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetAssignChildAccount(_supplierInfo.Id);
                    case AssignChildAccountType.Customer:
                        return QuabevoRequestInfo.QuabevoCustomerRequestInfo.GetAssignChildAccount(_customerInfo.Id);
                    default:
                        return QuabevoRequestInfo.QuabevoStoreRoomInfoRequestInfo.GetAssignChildAccount(_storeRoomInfo.Id);
                }
            }
            ,
            ar =>
            {
                ar.SaftyInvoke<QuabevoAssignAccountInfoListResponse>(
                r =>
                {
                    // A null result leaves the current list as it was.
                    if (r.Result == null)
                    {
                        return;
                    }
                    // Accounts already visible for this entity start selected; with 3 accounts of
                    // which 3 are visible IsAllSelected becomes true, while 2 of 3 or an empty
                    // list leaves it false.
                    var infos = new ObservableCollection<ChildAccountInfo>(r.Result.Infos);
                    var count = 0;
                    infos.Foreach(x =>
                    {
                        x.IsSelected = x.IsVisible;
                        if (x.IsSelected)
                        {
                            count++;
                        }
                    });
                    InitInfoCollectionView(infos, null);
                    this.IsAllSelected = count != 0 && infos.Count == count;
                });
            });
        }
        public void Init(StoreRoomInfo info, Action<object, string> action)
        {
            _storeRoomInfo = info;
            _completedAction = action;
        }
        public void Init(SupplierInfo info, Action<object, string> action)
        {
            _supplierInfo = info;
            _completedAction = action;
        }
        public void Init(CustomerInfo info, Action<object, string> action)
        {
            _customerInfo = info;
            _completedAction = action;
        }
        /// <summary>
        /// Reports a null entity with the same message key that Save uses.
        /// </summary>
        public void Cancel()
        {
            if (_completedAction != null)
            {
                _completedAction(null, "AssignChildAccountSuccessfullyMsg");
            }
        }
        public override void New()
        {
            var dlg = ClassFactory.GetInstance<IChildAccountDetailViewModel>();
            dlg.LoadNew(ChildViewCompleted);
            ActivateItem(dlg);
            // The detail dialog is shown full screen, and ChildViewCompleted is handed to it as
            // its close callback.
            _childView.WindowState = Core.WPF.Infrastructure.Controls.ChildViewState.FullScreen;
        }
        protected void ChildViewCompleted(object x)
        {
            this.CloseChildView();
            var addedRs = x as ChildAccountInfo;
            // Anything other than a ChildAccountInfo, such as null, is treated as no account added
            // and skips the reload.
            if (addedRs == null)
            {
                return;
            }
            MessagePopUpPanel.Show("AddedSuccessfully");
            LoadData();
        }
        public override void OpenAuthorityDetailView(ChildAccountInfo accountInfo)
        {

            var vm = ClassFactory.GetInstance<IAuthorityDetailViewModel>();
            vm.SubUserIdEnc = accountInfo.UserIdEnc;
            vm.SubUserName = accountInfo.LoginName;
            // Delegate.Combine keeps any action already set and appends LoadData after it, so
            // LoadData runs whenever the dialog invokes SavedBackAction.
            vm.SavedBackAction = (Action)Delegate.Combine(vm.SavedBackAction, new Action(this.LoadData));
            ViewManager.ShowDialog(vm);
        }
        public virtual void Select(ChildAccountInfo info)
        {
            // Accounts are matched by LoginName, not by reference, so a second object with the
            // same login name removes the first from SelectedInfos.
            var a = SelectedInfos.FirstOrDefault(x => x.LoginName == info.LoginName);
            if (a == null)
            {
                SelectedInfos.Add(info);
            }
            else
            {
                SelectedInfos.Remove(a);
            }
        }
        public void SelectAll()
        {
            // Copies IsAllSelected onto every listed account, so it must already hold the new
            // state when this runs.
            Infos.Foreach(x =>
            {
                x.IsSelected = IsAllSelected;
            });
        }
        public void Save()
        {
            // With nothing listed there is nothing to assign; the callback is told as after Cancel
            // and no request is sent.
            if (Infos.Count == 0)
            {
                if (_completedAction != null)
                {
                    _completedAction(null, "AssignChildAccountSuccessfullyMsg");
                }
                return;
            }

            // Ids come from the IsSelected flags on Infos, not from SelectedInfos; an empty list
            // is still sent when nothing is ticked.
            var subuserids = Infos.Where(x => x.IsSelected).Select(x => x.UserIdEnc).ToList();

            var dic = new Dictionary<string, object>();
            dic["visableRange"] = 1;
            dic["subUserIds"] = subuserids;

            object entity = null;

            this.QuabevoRequest(
            () =>
            {
                switch (_assignChildAccountType)
                {
                    case AssignChildAccountType.Supplier:
                        // entity is set inside the request so the success callback below can hand
                        // the same object back.
                        entity = _supplierInfo;
                        return QuabevoRequestInfo.QuabevoSupplierRequestInfo.AssignChildAccount(_supplierInfo.Id, dic);
                    case AssignChildAccountType.Customer:
                        entity = _customerInfo;
                        return QuabevoRequestInfo.QuabevoCustomerRequestInfo.AssignChildAccount(_customerInfo.Id, dic);
                    default:
                        entity = _storeRoomInfo;
                        return QuabevoRequestInfo.QuabevoStoreRoomInfoRequestInfo.AssignChildAccount(_storeRoomInfo.Id, dic);
                }
            },
            _ =>
            {
                IsNetError = false;
                if (_completedAction != null)
                {
                    _completedAction(entity, "AssignChildAccountSuccessfullyMsg");
                }
            });
        }
        #endregion Overrides
    }
}
