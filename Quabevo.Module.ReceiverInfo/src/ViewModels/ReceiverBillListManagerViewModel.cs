/*
 * Drives the list of receiver notes: it loads non-deleted notes from the repository into a
 * sortable, filterable collection view and opens the detail views for creating, reading,
 * modifying, returning and entering warehouse stock. Modify and Delete first fetch the selected
 * note through GetMirror and refuse when return or enter-warehouse notes are already linked to it.
 * Deleting a note that belongs to a superior purchase order makes the purchase order view models
 * recalculate. NotifyAll also forwards to the purchase order list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Others;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.ReceiverInfo.ViewModels
{
    internal class ReceiverBillListManagerViewModel : BillListManagerViewModel<ReceiverBillInfo, IReceiverBillDetailViewModel>,
        IReceiverBillListManagerViewModel
    {
        public override IContainerManagerViewModel ContainerViewModel
        {
            // Resolved on every access rather than stored. The module registers this view model as
            // a single instance, so each call yields the same object.
            get { return IocApp.Get<IContainerReceiverBillManagerViewModel>(); }
        }

        public ReceiverBillListManagerViewModel(IReceiverBillRepository repository)
        {
            _repository = repository;

            DisplayName = "收货单管理";
        }

        public override void RefreshData()
        {
            base.RefreshData();

            // Each note in the view's source gets its observable collection properties loaded
            // before the status choices are reset and the view is rebuilt.
            foreach (var item in InfoCollectionView.SourceCollection)
            {
                var receiverBillInfo = item as ReceiverBillInfo;

                //加载可观察的集合属性
                receiverBillInfo.LoadObservableCollection();
            }

            BillStatuses = new Dictionary<String, String>
                {
                    { "全部", "" },
                    { "未退货", "未退货" },
                    { "部分退货", "部分退货" },
                    { "全部退货", "全部退货" }
                };

            SetSearchValue("BillStatus", "");

            // The view is rebuilt over every note from the repository that is not deleted,
            // sorted by BillNo newest first.
            InitInfoCollectionView(() => _repository.Query<ReceiverBillInfo>(bill => bill.IsDeleted == false).List(), "BillNo",
                                   ListSortDirection.Descending);
            NotifyAll();
            InfoCollectionView.Refresh();

            IsClearFilter = true;
        }

        public override void NotifyAll()
        {
            base.NotifyAll();

            var purchaseOrderBillListManagerViewModel = IocApp.Get<IPurchaseOrderBillListManagerViewModel>();
            if (purchaseOrderBillListManagerViewModel != null)
            {
                purchaseOrderBillListManagerViewModel.NotifyAll();
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The first delegate queries non-deleted notes. The last one uses an HQL fetch join to
            // load each note together with its ProdInfos in one query, with
            // ReceiverBillInfo.IsAsync switched off while it runs and on again afterwards. Because
            // it is an inner join, that query leaves out notes that have no products.
            InitForViewCollection(() => _repository.Query<ReceiverBillInfo>(bill => bill.IsDeleted == false).List(),
                                  "BillNo", null, ()=> { ReceiverBillInfo.IsAsync = false; var result = _repository.CreateQuery("from ReceiverBillInfo o inner join fetch o.ProdInfos where o.IsDeleted=0").List<ReceiverBillInfo>(); ReceiverBillInfo.IsAsync = true; return result; });
        }

        protected override void OnActivate()
        {
            // Acts only when LockOnActive is set. If the repository's count of non-deleted notes
            // differs from _infos, each repository note whose BillNo is not yet in _infos is
            // appended, and nothing is removed. Example: the repository holds 5 notes and _infos
            // holds 4 of them, so the fifth is added and NotifyAll runs.
            if (LockOnActive)
            {
                base.OnActivate();

                //刷新数据,如果数量不相同
                var allValueFromRepository = _repository.Query<ReceiverBillInfo>(bill => bill.IsDeleted == false).List();
                if (allValueFromRepository.Count != _infos.Count)
                {
                    foreach (
                        var item in
                            allValueFromRepository.Where(c => _infos.Select(x => x.BillNo).Contains(c.BillNo) == false))
                    {
                        _infos.Add(item);
                    }

                    NotifyAll();
                }
            }
        }

        public override void New()
        {
            ViewManager.ShowDetail<IReceiverBillDetailViewModel>();
        }

        public override void Read()
        {
            ViewManager.ShowReadDetail<IReadReceiverBillDetailViewModel>();
        }

        public override void Modify()
        {
            // A null result from GetMirror ends the method silently. A note with any return notes,
            // or with any enter-warehouse notes, is refused with a warning and never reaches the
            // detail view.
            var currentInfo = _repository.GetMirror<ReceiverBillInfo>(GetCurrentInfo());

            if (currentInfo == null)
            {
                return;
            }

            if (currentInfo.ReturnedBillInfos != null && currentInfo.ReturnedBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该收货单已发生了退货业务，不能进行修改！");

                return;
            }

            if (currentInfo.EnterWarehouseBillInfos != null && currentInfo.EnterWarehouseBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该收货单已发生了入库业务，不能进行修改！");

                return;
            }

            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.Modify, currentInfo);        
        }

        protected override DateTime FilterCompareDate(ReceiverBillInfo info)
        {
            // Undated notes yield new DateTime(), which equals DateTime.MinValue.
            return info.ReceiverDate == null ? new DateTime() : info.ReceiverDate.Value;
        }

        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();
            var info = _repository.GetMirror<ReceiverBillInfo>(currentInfo);

            if (info == null)
            {
                return;
            }

            // Return notes are checked first, so the enter-warehouse warning appears only for
            // notes that have enter-warehouse notes and no return notes.
            if (info.ReturnedBillInfos != null && info.ReturnedBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该收货单已经发生了退货业务，不能删除！您可以查看相关单据，先删除对应的退货单。");

                return;
            }

            if (info.EnterWarehouseBillInfos != null && info.EnterWarehouseBillInfos.Count > 0)
            {
                if (info.ReturnedBillInfos == null || info.ReturnedBillInfos.Count <= 0)
                {
                    MessageDialogView.ShowWarning(SelfView, "该收货单已发生了入库业务，不能删除！您可以查看相关单据，先删除对应的采购入库单。");

                    return;
                }
            }

            if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.YesNo) == MessageDialogResult.Yes)
            {
                // After base.Delete, the repository refreshes currentInfo rather than the mirror.
                // If the note has a SuperiorInfo, that purchase order goes through SetIgnoreOff
                // and then gets its received quantity recalculated by the purchase order list.
                base.Delete();
                _repository.Refresh(currentInfo);

                if (currentInfo.SuperiorInfo != null)
                {
                    IocApp.Get<IPurchaseOrderBillDetailViewModel>().SetIgnoreOff(currentInfo.SuperiorInfo);
                    IocApp.Get<IPurchaseOrderBillListManagerViewModel>().CalculateReceiverQuantity(
                        currentInfo.SuperiorInfo);
                }

                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            }
        }

        /// <summary>
        /// Starts the return flow by initialising the read-only detail view model with the selected
        /// note and calling its Return. Nothing happens when GetCurrentInfo returns null.
        /// </summary>
        public void Return()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            var readReceiverBillDetailViewModel = IocApp.Get<IReadReceiverBillDetailViewModel>();
            readReceiverBillDetailViewModel.InitRead(currentInfo);
            readReceiverBillDetailViewModel.Return();
        }

        public void EnterWarehouse()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }

            ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, currentInfo);
        }

        public override bool FilterItem(BillInfo info)
        {
            // Every search field is skipped while its value is empty, and a note passes only if it
            // survives all the filled fields. The supplier text may match either the supplier name
            // or the supplier's custom number.
            var bill = info as ReceiverBillInfo;

            //供应商名称
            if (GetUsingSearchValue("SupplierName").IsNotNullOrEmpty())
            {
                if (!bill.SupplierName.CompareContains(SearchList["SupplierName"]) &&
                    !bill.SupplierInfo.SupplierCustomNo.CompareContains(SearchList["SupplierName"]))
                {
                    return false;
                }
            }

            //单据状态
            if (GetUsingSearchValue("BillStatus").IsNotNullOrEmpty())
            {
                // The value 全部 leaves the status filter off. Any other value must equal the note's
                // Status exactly.
                if ("全部" != SearchList["BillStatus"])
                {
                    if (bill.Status != SearchList["BillStatus"])
                    {
                        return false;
                    }
                }
            }

            //项目名称
            if (GetUsingSearchValue("ProjectNames").IsNotNullOrEmpty())
            {
                // The value "0" means no project filter. Any other value is a key into
                // ProjectNames, and the name it maps to must equal the note's ProjectName.
                if ("0" != GetUsingSearchValue("ProjectNames"))
                {
                    if (bill.ProjectName != ProjectNames[GetUsingSearchValue("ProjectNames")])
                    {
                        return false;
                    }
                }
            }

            //日期
            if (bill.ReceiverDate != null)
            {
                // Both bounds compare calendar dates only and are inclusive, so a note received
                // late on the end day still passes DateEnd. Notes without a ReceiverDate skip both
                // date checks and so pass them.
                if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty())
                {
                    if (bill.ReceiverDate.Value.Date < DateTime.Parse(SearchList["DateStart"]).Date)
                    {
                        return false;
                    }
                }

                if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty())
                {
                    if (bill.ReceiverDate.Value.Date > DateTime.Parse(SearchList["DateEnd"]).Date)
                    {
                        return false;
                    }
                }
            }

            //产品过滤
            if (GetUsingSearchValue("ProdName").IsNotNullOrEmpty())
            {
                // Passes when at least one product's name or custom number contains the text. A
                // note with no products fails this filter.
                if (!bill.ProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue("ProdName"))) &&
                    !bill.ProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue("ProdName"))))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
