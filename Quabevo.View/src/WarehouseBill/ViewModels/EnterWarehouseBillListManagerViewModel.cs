/*
 * Fills in the stock-in specifics of the shared warehouse bill list: its custom property module,
 * list authority, the stock-in requests for a page of bills, search tips and deletion, and how to
 * take bills, total count and storerooms out of the response. The base class drives paging and
 * searching through these overrides and supplies the filter fields used by GetList. The bottom
 * commands add bills, blank or from a chosen purchase order, and modify, read and delete them; new
 * and modify run only after the bill check helper calls back.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.Common;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.WarehouseBill;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// 仓库管理-入库单列表。
    /// Stock-in bill list, loaded page by page from the server like the allocate and check bill lists.
    /// </summary>
    internal class EnterWarehouseBillListManagerViewModel : WarehouseBillListManagerViewModel<EnterWarehouseBillInfo, IEnterWarehouseBillDetailViewModel, QuabevoEnterListResponse>,
        IEnterWarehouseBillListManagerViewModel
    {
        protected override CustomPropType CustomPropModuleType
        {
            get { return CustomPropType.EnterWareCustomPropInfo; }
        }

        protected override ModuleAuthority ListAuthority
        {
            get { return ModuleAuthority.EnterWarehouseBill; }
        }

        protected override QuabevoEnterListResponse GetList(int page)
        {
            // Each request passes the page with the per-page count from QuabevoResponseInfoBase,
            // the current filters and IsSearchDeleted; the two null arguments are sent as null on
            // every call.
            return QuabevoEnterRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage, _filterKey, _filterProdKey,
                _filterProjectName, _filterStart, _filterEnd, null, _filterPropMappingName, _filterPropValue,
                _filterStoreRoom, null, IsSearchDeleted);
        }

        protected override IList<EnterWarehouseBillInfo> InfosOf(QuabevoEnterListResponse response)
        {
            return response.Infos;
        }

        protected override int CountOf(QuabevoEnterListResponse response)
        {
            return response.Count;
        }

        protected override IList<StoreRoomInfo> StoreRoomsOf(QuabevoEnterListResponse response)
        {
            return response.StoreRoomInfos;
        }

        protected override QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            return QuabevoEnterRequestInfo.GetSearchTip(key);
        }

        protected override QuabevoListSearchTipResponse GetSearchProdTip(string key)
        {
            return QuabevoEnterRequestInfo.GetSearchProdTip(key);
        }

        protected override QuabevoDeleteResponse RequestDelete(List<string> codes)
        {
            // All chosen bills are deleted by their codes in one request.
            return QuabevoEnterRequestInfo.Delete(codes);
        }

        #region Bottom
        [Authority(Module = ModuleAuthority.WarehouseBillNew)]
        public override void New()
        {
            // A reached bill limit stops here, before the bill check or the serial number setting
            // runs.
            if (IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.Bill))
            {
                return;
            }
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                // The serial number setting is offered before the new bill detail opens.
                ViewHelper.ShowCustomSerialNumSettingOnce();
                ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New);
            });
        }

        [Authority(Module = ModuleAuthority.WarehouseBillModify)]
        public override void Modify()
        {
            var info = GetCurrentInfo();
            if (!ViewHelper.HasItemSelected(info, MessagePopUpPanel))
            {
                return;
            }
            // Bills entered from a stock check or an allocation stay as their source left them.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                if (info.EnterType == EnterType.EnterFromCheck)
                {
                    // Each source type has its own warning, and the detail is not opened.
                    MessageDialogView.ShowWarning(SelfView, "EnterBillFromCheckMsg", MessageDialogButton.OK);
                    return;
                }
                if (info.EnterType == EnterType.EnterFromAllocate)
                {
                    MessageDialogView.ShowWarning(SelfView, "EnterBillFromAllocateMsg", MessageDialogButton.OK);
                    return;
                }
                // Bills of any other enter type open in modify mode.
                ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.Modify, info);
            });
        }

        [Authority(Module = ModuleAuthority.DeleteEnterBill)]
        public override void Delete()
        {
            var infos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(infos, MessagePopUpPanel))
            {
                return;
            }

            Delete(infos);
        }

        /// <summary>
        /// 删除指定入库单。
        /// </summary>
        [Authority(Module = ModuleAuthority.DeleteEnterBill)]
        public void Delete(EnterWarehouseBillInfo info, Action completedAction)
        {
            // A single bill is wrapped in a one-item list so it goes through the same list
            // deletion, with completedAction passed on.
            Delete(new List<EnterWarehouseBillInfo> { info }, completedAction);
        }

        /// <summary>
        /// 从订单生成：选一张采购订单，取回其明细后以它新建入库单
        /// </summary>
        [Authority(Module = ModuleAuthority.WarehouseBillNew)]
        public void FromOrder()
        {
            var viewModel = ClassFactory.GetInstance<IPurchaseOrderBillSingleSelectionListManagerViewModel>();
            // Set before activation; the selection view calls it with the chosen bill, and a null
            // bill does nothing, leaving the selection view open.
            viewModel.SelectedAction = (billInfo, selectedInfos) =>
            {
                if (billInfo == null)
                {
                    return;
                }
                // The order is fetched again by BillNo so the new stock-in bill is built from the
                // full order detail rather than the list row.
                this.QuabevoRequest(() => QuabevoPurchaseOrderRequestInfo.GetDetail(billInfo.BillNo),
                    x => x.SaftyInvoke<QuabevoPurchaseOrderDetailResponse>(quabevoResponse => quabevoResponse.Info.SaftyInvoke<PurchaseOrderBillInfo>(orderInfo =>
                    {
                        ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, orderInfo);
                        // The selection view closes only after the stock-in detail has opened.
                        viewModel.TryClose();
                    })));
            };
            ContainerViewModel.ActivateItem2(viewModel);
        }

        #endregion

        public override void Read()
        {
            Read(GetCurrentInfo());
        }

        public override void Read(EnterWarehouseBillInfo info)
        {
            // A null bill, as from Read() with nothing selected, is ignored.
            if (info == null)
            {
                return;
            }
            // Opens the separate read-only stock-in detail view model rather than the editable
            // one.
            ViewManager.ShowDetail<IReadEnterWarehouseBillDetailViewModel>(DetailViewModelMode.ReadOnly, info);
        }
    }
}
