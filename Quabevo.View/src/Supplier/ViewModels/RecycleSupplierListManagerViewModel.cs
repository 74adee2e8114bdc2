/*
 * Manages the list of deleted suppliers. It loads them from the recycle store on initialize,
 * filters them by name on Enter, and lets the user restore, permanently delete or clear them. A
 * plain restore moves the record into the "other" group, saves it, removes it from this list and
 * adds it to the normal supplier list. If its number or identity clashes with a supplier in use,
 * the restore instead opens the normal list and a modify screen, and that screen's save calls
 * RecoveryAndSave to finish. Each change ends with NotifyAll, which here also refreshes the
 * collection view.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using System.ComponentModel.Composition;
using System;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;

using Caliburn.Micro;
using System.ComponentModel;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Special.Theme.Views;
using System.Windows.Input;


// ReSharper disable CheckNamespace
namespace Quabevo.View.Supplier.ViewModels
// ReSharper restore CheckNamespace
{
    [Export(typeof(IRecycleSupplierListManagerViewModel))]
    internal class RecycleSupplierListManagerViewModel : ListManagerViewModel<SupplierInfo>, IRecycleSupplierListManagerViewModel
    {
        /// <summary>The list of suppliers in use, which restored suppliers join.</summary>
        protected IListManagerViewModel OtherListManagerViewModel => ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
        #region  属性

        /// <summary>
        /// Backs every load, save, duplicate check and delete done by this list; it is set once by
        /// the constructor.
        /// </summary>
        public ISupplierInfoService supplierInfoService;
        
        /// <summary>
        /// Resolved from ClassFactory on each read. Recovery uses it to switch the visible screen
        /// to the normal supplier list.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSupplierManagerViewModel>(); }
        }

        #endregion


        [ImportingConstructor]
        public RecycleSupplierListManagerViewModel(ISupplierInfoService supplierRepository)
        {
            supplierInfoService = supplierRepository;
        }

        /// <summary>
        /// Runs only on Enter or with no key event, and only once the collection view exists. The
        /// flag blocks a nested call while a filter is being applied. An empty search string
        /// removes the filter; otherwise rows whose SupplierName contains the text are kept, with
        /// SaftyGetProperty wrapping the lookup.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;
            }
            if (_isStartedSearchInfos)
            {
                return;
            }
            _isStartedSearchInfos = true;
            if (string.IsNullOrEmpty(SearchString))
            {
                InfoCollectionViewFilter();
            }
            else
            {
                InfoCollectionViewFilter(p => (p.SaftyGetProperty<bool, SupplierInfo>(info => info.SupplierName.CompareContains(SearchString))));
            }
            base.FilterInfos(e);
            _isStartedSearchInfos = false;
        }


        #region 方法
        /// <summary>
        /// 恢复
        /// </summary>
        public void Recovery()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            // A supplier whose custom number or identity already exists among suppliers in use
            // isn't restored directly. The user is taken to the normal list with all groups shown
            // and a modify screen for the record, and RecoveryAndSave runs as that screen's save
            // callback.
            if (supplierInfoService.CheckIsSameCustomNoInNormal(currentInfo) || supplierInfoService.CheckIsSameInNormal(currentInfo))
            {
                var col = ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
                ContainerViewModel.ShowScreenInMe(col);
                col.LeftFilterKey = ContainerViewModel.SelectMarkName = "AllGroup";
                var detail = ClassFactory.GetInstance<ISupplierDetailViewModel>();
                ViewManager.ShowDetail(detail, DetailViewModelMode.Modify, currentInfo, RecoveryAndSave);
                return;
            }
            // Otherwise the record is confirmed and saved through UpdateStatus. The callback runs
            // only after the user answers Yes and Save returns.
            UpdateStatus(currentInfo, (Status)(-1), "Message_ConfirmRecovery", () =>
                {
                    // Open detail screens are closed first so none keeps editing a record that is
                    // leaving this list.
                    CloseDetailViewModels(currentInfo);
                    RemoveInfo(currentInfo);
                    // The cast to the concrete class means the record joins the normal list only
                    // when the resolved instance is that type. The removal from this list above
                    // happens either way.
                    var normalSupplierListManagerViewModel = OtherListManagerViewModel as NormalSupplierListManagerViewModel;
                    if (normalSupplierListManagerViewModel != null)
                    {
                        // 还原之后的处理
                        SetOther(currentInfo);
                        // Fetches the record with its related data so its contacts can be read.
                        // The object returned here, not the one removed, is the one added to the
                        // normal list.
                        currentInfo = supplierInfoService.GetRelativeEntity(currentInfo);
                        // 如果有子明细的话
                        if (currentInfo.ContacterInfos != null)
                        {
                            // 先将明细中设置为主的显示上去了
                            ContacterInfo contacterInfo = currentInfo.ContacterInfos.FirstOrDefault(tr => tr.IsMain);
                            // Only a contact flagged as main is used. Its name, mobile and phone
                            // fields are copied onto the supplier, and with no main contact those
                            // fields are left as they were.
                            if (contacterInfo != null)
                            {
                                // contacterInfo的信息赋值到主表
                                currentInfo.ContacterName = contacterInfo.ContacterName;
                                currentInfo.Mobie = contacterInfo.Mobie;
                                currentInfo.ComTelCountryNo = contacterInfo.TelCountryNo;
                                currentInfo.ComTelNo = contacterInfo.TelNo;
                            }
                        }
                        normalSupplierListManagerViewModel.AddInfo(currentInfo);
                    }
                    NotifyAll();
                    MessagePopUpPanel.Show("Message_RecoverySuccessfully");
            });
        }
        /// <summary>
        /// 设置供应商为其他分组
        /// </summary>
        /// <param name="currentInfo"></param>
        public void SetOther(SupplierInfo currentInfo)
        {
            if (currentInfo != null)
            {
                currentInfo.GROUP_CODE = "other";
                currentInfo.GroupName = "其他";

                if (currentInfo.GroupInfo != null)
                {
                    currentInfo.GroupInfo.GroupCode = "other";
                    currentInfo.GroupInfo.GroupName = "其他";
                }
            }
        }
        /// <summary>
        /// 当供应商编号或者客户成编号重复，满足自动生成的条件后，该供应商编号重新生成。
        /// </summary>
        /// <param name="supplier"></param>
        public void RecoveryAndSave(object supplier)
        {
            // The argument only has to be non-null. The record restored is this list's current
            // selection, read again here.
            if (supplier != null)
            {
                var currentInfo =GetCurrentInfo();
                if (currentInfo == null)
                {
                    return;
                }
                // Clears the deleted flag, moves the record to the "other" group and sets status
                // -1 before saving. This matches what UpdateStatus saves on the direct restore
                // path.
                currentInfo.IsDeleted = false;
                // 还原之后的处理
                SetOther(currentInfo);
                currentInfo.Status = (Status)(-1);

                supplierInfoService.Save(currentInfo);
                RemoveInfo(currentInfo);
                var normalSupplierListManagerViewModel = OtherListManagerViewModel as NormalSupplierListManagerViewModel;
                if (normalSupplierListManagerViewModel != null)
                {
                    normalSupplierListManagerViewModel.AddInfo(currentInfo);
                }
                NotifyAll();
                MessagePopUpPanel.Show("Message_RecoverySuccessfully");
            }
        }

        /// <summary>
        /// Also refreshes _infoCollectionView so sorting and filtering cover rows added or removed
        /// since the last refresh.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            _infoCollectionView.Refresh();
        }
        /// <summary>
        /// 库里指定的供应商状态
        /// </summary>
        /// <param name="currentInfo"></param>
        /// <param name="status"></param>
        /// <param name="confirmLanguageKey"></param>
        /// <param name="actionAfterUpdated"></param>
        protected void UpdateStatus(SupplierInfo currentInfo, Status status, string confirmLanguageKey, Action actionAfterUpdated)
        {
            // Answering No returns without changing or saving anything. On Yes the record is moved
            // to the "other" group and undeleted, then saved, and then actionAfterUpdated runs.
            MessageDialogResult result = MessageDialogView.ShowWarning(SelfView, confirmLanguageKey, MessageDialogButton.YesNo);
            if (result == MessageDialogResult.No)
            {
                return;
            }
            SetOther(currentInfo);
            currentInfo.SaftyInvoke(se => se.Status = status);
            currentInfo.IsDeleted = false;
            currentInfo.Status = (Status)(-1);
           
            supplierInfoService.Save(currentInfo);
            actionAfterUpdated();
        }
        /// <summary>
        /// 删除已删除的某个供应商
        /// </summary>
        public override void Delete()
        {
            
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            // Permanent removal needs its own confirmation. The deleted flag is set before
            // DeleteSuppliernfo is called, and only after that are the detail screens closed and
            // the row removed.
            MessageDialogResult result = MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDeleteThorough", MessageDialogButton.YesNo);
            if (result == MessageDialogResult.No)
            {
                return;
            }
            // 标志这个供应商为已删除
            currentInfo.IsDeleted = true;
            // 彻底删除该供应商
            supplierInfoService.DeleteSuppliernfo(currentInfo);
            CloseDetailViewModels(currentInfo);
            RemoveInfo(currentInfo);
            InfoCollectionView.Refresh();
            NotifyAll();
            MessagePopUpPanel.Show("Message_DeleteThoroughSuccessfully");
        }

        /// <summary>
        /// 清空所有供应商
        /// </summary>
        public void Clear()
        {
            // After the store is emptied, the local list and both counters are reset directly
            // rather than reloaded, so the view matches an empty recycle bin.
            var result = MessageDialogView.ShowWarning(SelfView, "确定要一键清空全部已删除供应商？", MessageDialogButton.YesNo);
            if (result == MessageDialogResult.No)
            {
                return;
            }
            supplierInfoService.ClearRecycle();
            _infos.Clear();
            InfosCount = 0;
            ListCount = 0;
            InfoCollectionView.Refresh();
            NotifyAll();
        }


        /// <summary>
        /// 关闭供应商的详细界面
        /// </summary>
        /// <param name="currentInfo"></param>
        private void CloseDetailViewModels(SupplierInfo currentInfo)
        {
            // A record can be open in a read-only screen and a modify screen at the same time.
            // Each one found for this record is asked to close, and a missing one is skipped.
            var detail = ViewManager.GetViewModel<ISupplierDetailViewModel>(DetailViewModelMode.ReadOnly, currentInfo);
            var readSupplier = ViewManager.GetViewModel<ISupplierDetailViewModel>(DetailViewModelMode.Modify, currentInfo);
            if (detail != null)
            {
                detail.TryClose();
            }
            if (readSupplier != null)
            {
                readSupplier.TryClose();
            }
        }

       public override void AddInfo(object info)
        {
            base.AddInfo(info);
            // The collection view is null before initialization, so the refresh is skipped then.
            // Afterwards the refresh places the new row in sorted and filtered order.
            if (InfoCollectionView == null)
            {
                return;
            }
            InfoCollectionView.Refresh();
        }
        #endregion

        #region 继承方法
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Loads the recycle contents once into _infos, which backs the collection view. Rows
            // are sorted by SupplierNo descending, so "S010" comes before "S009".
            _infos = supplierInfoService.GetSupplierInfosFromRecycle().ToList();
            InitInfoCollectionView(_infos, "SupplierNo", ListSortDirection.Descending);
            InfosCount = _infos.Count;
            NotifyAll();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
        }

        public override void RefreshData()
        {
            base.RefreshData();
            Init();
            NotifyAll();
        }

        public void Init()
        {
        }

        /// <summary>
        /// 新增一个供应商.
        /// </summary>
        public override void New()
        {
            // Only opens a new-supplier form; nothing is added to this list here.
            ViewManager.ShowDetail<ISupplierDetailViewModel>(DetailViewModelMode.New);
        }

        /// <summary>
        /// 修改一个供应商
        /// </summary>
        public override void Modify()
        {
            if (GetCurrentInfo() == null)
            {
                return;
            }
            // Edits the object GetMirror returns for the selection. Its group is looked up again
            // by GROUP_CODE so GroupName matches the stored group; if no group matches, the old
            // name stays.
            var currentInfo = supplierInfoService.GetMirror(GetCurrentInfo());
            if (currentInfo == null)
            {
                return;
            }
            currentInfo.GroupInfo = supplierInfoService.GetSupplierGroupInfoByCode(currentInfo.GROUP_CODE);
            if (currentInfo.GroupInfo != null)
            {
                currentInfo.GroupName = currentInfo.GroupInfo.GroupName;
            }
            ViewManager.ShowDetail<ISupplierDetailViewModel>(DetailViewModelMode.Modify, currentInfo);
        }

        #endregion
        /// <summary>
        /// 查看一个供应商详情
        /// </summary>

        public override void Read()
        {
            if (GetCurrentInfo() == null)
            {
                return;
            }
            // Opens the read-only detail contract, while New and Modify open
            // ISupplierDetailViewModel.
            ViewManager.ShowDetail<IReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, GetCurrentInfo());

        }

        public void ItemSelectChanaged()
        {
            if (_infoCollectionView.CurrentItem == null)
            {
                return;
            }
            var supplier = _infoCollectionView.CurrentItem as SupplierInfo;
            supplier = supplierInfoService.GetRelativeEntity(supplier);
        }
    }
}
