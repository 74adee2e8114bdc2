/*
 * Manages the list of delivery addresses. On initialize it saves one default address built from
 * the first OurInfo record when none exist yet, loads all addresses sorted by Id descending, and
 * makes a lone address the main one. New and Modify open a detail view model in the child window
 * handed to ChildViewLoaded, and its callback merges the result into the repository and the
 * in-memory list. Delete flags the record as deleted and drops it from the list, and
 * SetUsualAddress moves the main flag inside a transaction. ChildViewLoaded must have run before
 * New or Modify, since both set the child window's state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    /// <summary>
    /// 交货地址管理ViewModel
    /// </summary>
    internal class DeliveryAddressListManagerViewModel : ListManagerViewModel<DeliveryAddress>, IDeliveryAddressListManagerViewModel
    {
        /// <summary>
        /// 未重写之前的子页面
        /// </summary>
        private ChildWindow _childView;

        /// <summary>
        /// Set by OpenNewChildViewWhenLoad and read only in ChildViewLoaded, so setting it after
        /// the child window has loaded opens nothing.
        /// </summary>
        private bool _isOpenNewChildView;

        /// <summary>
        /// The setter forwards to the base, but the getter always returns the fixed text, so an
        /// assigned name is never read back here.
        /// </summary>
        public override string DisplayName { get { return "地址管理"; } set { base.DisplayName = value; } }

        /// <summary>
        /// 构造方法
        /// </summary>
        public DeliveryAddressListManagerViewModel(IDeliveryAddressRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Seeding runs before the list loads, so a default address saved here is included in
            // the loaded list.
            SetContactInfo();
            InitInfoCollectionView(() => _repository.Query<DeliveryAddress>().List(), "Id", ListSortDirection.Descending);

            // Runs after InitInfoCollectionView because it inspects the loaded _infos.
            SetCommonContact();
        }

        /// <summary>
        /// 设置默认地址
        /// </summary>
        private void SetContactInfo()
        {
            var ourInfos = _repository.Query<OurInfo>().List();
            var ourInfo = ourInfos.FirstOrDefault();

            if (ourInfo == null)
            {
                return;
            }

            // Seeds only when the repository reports no delivery address rows at all.
            if (_repository.QueryAll<DeliveryAddress>().RowCount() > 0)
            {
                return;
            }

            var deliveryAddress = DeliveryAddress.New();
            deliveryAddress.ReceiverProvinceCode  = ourInfo.OurProvinceCode;
            deliveryAddress.ReceiverProvinceText  = ourInfo.OurProvinceText;
            deliveryAddress.ReceiverCityCode      = ourInfo.OurCityCode;
            deliveryAddress.ReceiverCityText      = ourInfo.OurCityText;
            deliveryAddress.ReceiverAddress       = ourInfo.OurAddress;
            if (_repository.Query<DeliveryAddress>().List().Count == 0)
            {
                deliveryAddress.IsMain = true;
            }
            else
            {
                deliveryAddress.IsMain = false;
            }
            _repository.Save(deliveryAddress);
        }

        /// <summary>
        /// 打开时弹出新增窗口
        /// </summary>
        public void OpenNewChildViewWhenLoad()
        {
            _isOpenNewChildView = true;
        }

        /// <summary>
        /// 查看（基类抽象方法，本页面不实用）
        /// </summary>
        public override void Read()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 修改交货地址
        /// </summary>
        public override void Modify()
        {
            var deliveryAddress = GetCurrentInfo();
            if (deliveryAddress == null)
            {
                return;
            }
            // A fresh detail view model is resolved for each edit; its callback receives the
            // edited address, or null when nothing is to be saved.
            var deliveryAddressDetailViewModel = IocApp.Get<IDeliveryAddressDetailViewModel>();
            deliveryAddressDetailViewModel.Init(deliveryAddress, x =>
            {
                // The child window is closed first, whether or not a result came back.
                CloseChildView();
                if (x == null)
                {
                    return;
                }
                // The old instance is replaced by the one returned from Merge, so the list holds
                // the merged object.
                var updatedMerge = _repository.Merge(x) as DeliveryAddress;
                RemoveInfo(deliveryAddress);
                AddInfo(updatedMerge);
                _infoCollectionView.Refresh();
                MessagePopUpPanel.Show("Message_ModifySuccessfully");
            });
            ActivateItem(deliveryAddressDetailViewModel);
            // _childView comes from ChildViewLoaded, which must have run before this call.
            _childView.WindowState = ChildViewState.SemiPopUp;
        }

        /// <summary>
        /// 新建交货地址
        /// </summary>
        public override void New()
        {
            var deliveryAddressDetailViewModel = IocApp.Get<IDeliveryAddressDetailViewModel>();

            var deliveryAddress = DeliveryAddress.New();
            // The first address becomes the main one: with a null or empty list, IsMain is true.
            deliveryAddress.IsMain = _infos == null || _infos.Count == 0;

            // The limit is 20: with 19 loaded addresses a new one may be added, with 20 the dialog
            // shows and no detail window opens.
            if (_infos != null && _infos.Count >= 20)
            {
                MessageDialogView.ShowDialog(SelfView, "地址上限为20条，可以删除无效地址释放空间。", MessageDialogButton.OK);
                return;
            }

            deliveryAddressDetailViewModel.Init(deliveryAddress, x =>
            {
                CloseChildView();
                if (x == null)
                {
                    return;
                }
                var updatedMerge = _repository.Merge(x) as DeliveryAddress;
                AddInfo(updatedMerge);
                _infoCollectionView.Refresh();
                MessagePopUpPanel.Show("已成功新增。");
            });
            ActivateItem(deliveryAddressDetailViewModel);
            _childView.WindowState = ChildViewState.SemiPopUp;
        }

        /// <summary>
        /// 删除交货地址
        /// </summary>
        public override void Delete()
        {
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
            {
                return;
            }
            // Soft delete: the flag is saved and the record is removed only from the in-memory
            // list.
            info.IsDeleted = true;
            _repository.Save(info);
            _infos.Remove(info);
            _infoCollectionView.Refresh();
            NotifyAll();

            // If exactly one address remains and it is not main, it becomes the main one.
            SetCommonContact();
            MessagePopUpPanel.Show("Message_DeletedSuccessfully");
        }

        /// <summary>
        /// 按下回车后的过滤器方法
        /// </summary>
        /// <param name="e">按键</param>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Filters on Enter or on a direct call with no key event; other keys and a missing
            // view are ignored.
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }
            // An empty search text applies no filter condition.
            if (string.IsNullOrEmpty(SearchString))
            {
                this.InfoCollectionViewFilter();
            }
            else
            {
                // Keeps the addresses whose ReceiverDetailAdress passes CompareContains against
                // the search text.
                this.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, DeliveryAddress>(info =>
                info.ReceiverDetailAdress.CompareContains(SearchString)));
            }
            base.FilterInfos(e);
        }

        /// <summary>
        /// 设为常用地址
        /// </summary>
        /// <param name="currentInfo">当前地址</param>
        public void SetUsualAddress(DeliveryAddress currentInfo)
        {
            // The current main address, if any, is the first one flagged IsMain.
            var selectedInfo = _infos.FirstOrDefault(x => x.IsMain == true);

            // Nothing happens when the chosen address already is that main address.
            if (selectedInfo != null && selectedInfo == currentInfo)
            {
                return;
            }
            if (MessageDialogView.ShowWarning(SelfView, "确认要把该地址设为常用？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
            {
                return;
            }

            _repository.BeginTransaction(() =>
                {
                    // Toggling acts as a swap: with at most one main address, currentInfo's flag
                    // goes from false to true and the old main's goes from true to false.
                    currentInfo.IsMain = !currentInfo.IsMain;
                    _repository.Save(currentInfo);
                    if (selectedInfo != null)
                    {
                        selectedInfo.IsMain = !selectedInfo.IsMain;
                        _repository.Save(selectedInfo);
                    }
                    MessagePopUpPanel.Show("已成功设置常用地址。");
                });
        }

        /// <summary>
        /// 设置唯一联系人为常用
        /// </summary>
        private void SetCommonContact() 
        {
            // Only a lone address that is not main is promoted; with zero or two or more addresses
            // nothing changes.
            if (_infos != null && _infos.Count == 1 && !_infos[0].IsMain)
            {
                _infos[0].IsMain = true;
                _repository.Save(_infos[0]);
            }
        }

        /// <summary>
        /// 当页面加载完毕后
        /// </summary>
        /// <param name="childWindow">子窗口</param>
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            // Stored before New is called, because New sets this window's state.
            _childView = childWindow;

            if (_isOpenNewChildView)
            {
                New();
            }
        }

        /// <summary> 
        /// 关闭子窗口 
        /// </summary> 
        public virtual void CloseChildView()
        {
            // Resets the state that New and Modify set to SemiPopUp.
            this._childView.WindowState = ChildViewState.None;
        }
    }
}
