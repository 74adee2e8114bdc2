/*
 * Lists stock-out bills by plugging the stock-out requests into the shared paged list base. For
 * each page the base calls GetList with its current filter fields, then reads the bills, the total
 * count and the store rooms back out of the response through the three accessors. Search tips and
 * deletes go to the same stock-out request class. The bottom-bar commands open the stock-out
 * detail screen in new, modify or read-only mode, each behind its authority attribute. FromOrder
 * starts a new bill from a chosen sales order instead of an empty one.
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
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Interface.WarehouseBill;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// 仓库管理-出库单列表。
    /// Stock-out bill list, loaded page by page from the server like the allocate and check bill lists.
    /// </summary>
    internal class OutWarehouseBillListManagerViewModel : WarehouseBillListManagerViewModel<OutWarehouseBillInfo, IOutWarehouseBillDetailViewModel, QuabevoOutListResponse>,
        IOutWarehouseBillListManagerViewModel
    {
        protected override CustomPropType CustomPropModuleType
        {
            get { return CustomPropType.OutWareCustomPropInfo; }
        }

        /// <summary>
        /// Checked silently by the base OnInitialize; without it the list sets IsNoAuthority and
        /// never loads.
        /// </summary>
        protected override ModuleAuthority ListAuthority
        {
            get { return ModuleAuthority.OutWarehouseBill; }
        }

        /// <summary>
        /// Sends the filter fields that the base Filter last set, the page size from
        /// QuabevoResponseInfoBase and the IsSearchDeleted flag; the null arguments are positional
        /// and are sent as null.
        /// </summary>
        protected override QuabevoOutListResponse GetList(int page)
        {
            return QuabevoOutRequestInfo.GetList(page, QuabevoResponseInfoBase.CountOfPrePage, _filterKey, _filterProdKey,
                _filterProjectName, _filterStart, _filterEnd, null, null, _filterPropMappingName, _filterPropValue,
                _filterStoreRoom, null, IsSearchDeleted);
        }

        protected override IList<OutWarehouseBillInfo> InfosOf(QuabevoOutListResponse response)
        {
            return response.Infos;
        }

        /// <summary>
        /// Must be the total number of matching bills, not this page's count, because the base
        /// divides it by the page size to get PageCount.
        /// </summary>
        protected override int CountOf(QuabevoOutListResponse response)
        {
            return response.Count;
        }

        /// <summary>
        /// Read after every load to rebuild the store room choices; a null list leaves the previous
        /// choices in place.
        /// </summary>
        protected override IList<StoreRoomInfo> StoreRoomsOf(QuabevoOutListResponse response)
        {
            return response.StoreRoomInfos;
        }

        protected override QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            return QuabevoOutRequestInfo.GetSearchTip(key);
        }

        protected override QuabevoListSearchTipResponse GetSearchProdTip(string key)
        {
            return QuabevoOutRequestInfo.GetSearchProdTip(key);
        }

        /// <summary>
        /// Receives the bill numbers of the selected bills, which the base Delete collects after
        /// the user confirms.
        /// </summary>
        protected override QuabevoDeleteResponse RequestDelete(List<string> codes)
        {
            return QuabevoOutRequestInfo.Delete(codes);
        }

        #region Bottom
        [Authority(Module = ModuleAuthority.OutCreate)]
        public override void New()
        {
            // Stops when IsOverLimit reports the stock-out bill limit as reached, so no new bill
            // screen opens.
            if (IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.OutBill))
            {
                return;
            }
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                // Runs only inside the IsCheckBillFinished callback; the serial number setting
                // comes before the empty detail screen opens.
                ViewHelper.ShowCustomSerialNumSettingOnce();
                ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(DetailViewModelMode.New);
            });
        }

        [Authority(Module = ModuleAuthority.OutUpdate)]
        public override void Modify()
        {
            var info = GetCurrentInfo();
            // With nothing selected, the helper reports it through MessagePopUpPanel and nothing
            // opens.
            if (!ViewHelper.HasItemSelected(info, MessagePopUpPanel))
            {
                return;
            }
            // Bills created by a stock check or an allocation stay as their source left them.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                if (info.OutType == OutType.CheckOut)
                {
                    MessageDialogView.ShowWarning(SelfView, "OutBillFromCheckMsg");
                    return;
                }
                if (info.OutType == OutType.Allocate)
                {
                    MessageDialogView.ShowWarning(SelfView, "OutBillFromAllocateMsg");
                    return;
                }
                // Only bills of other out types reach the editor, with the selected bill passed
                // in.
                ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(DetailViewModelMode.Modify, info);
            });
        }

        [Authority(Module = ModuleAuthority.DeleteOutBill)]
        public override void Delete()
        {
            var infos = GetCurrentInfos();
            if (!ViewHelper.HasItemsSelected(infos, MessagePopUpPanel))
            {
                return;
            }

            // Hands the whole selection to the base Delete, which asks for confirmation and
            // reloads from page one afterwards.
            Delete(infos);
        }

        /// <summary>
        /// 删除指定出库单。
        /// </summary>
        [Authority(Module = ModuleAuthority.DeleteOutBill)]
        public void Delete(OutWarehouseBillInfo info, Action complatedAction = null)
        {
            // Wraps one bill in a list so that single and multiple deletes share the base flow;
            // complatedAction runs after a successful delete and before the list reloads.
            Delete(new List<OutWarehouseBillInfo> { info }, complatedAction);
        }

        /// <summary>
        /// 从订单生成：选一张销售订单，取回其明细后以它新建出库单
        /// </summary>
        [Authority(Module = ModuleAuthority.WarehouseBillNew)]
        public void FromOrder()
        {
            var viewModel = ClassFactory.GetInstance<ISaleOrderBillSingleSelectionListManagerViewModel>();
            viewModel.SelectedAction = (billInfo, selectedInfos) =>
            {
                // A selection without a bill is ignored, and the selection list stays open.
                if (billInfo == null)
                {
                    return;
                }
                // Fetches the chosen order's full detail first; the stock-out screen opens in new
                // mode with that order, and the selection list closes only when both the response
                // and its Info are present.
                this.QuabevoRequest(() => QuabevoSaleOrderRequestInfo.GetDetail(billInfo.BillNo),
                    x => x.SaftyInvoke<QuabevoSaleOrderDetailResponse>(quabevoResponse => quabevoResponse.Info.SaftyInvoke<SaleOrderBillInfo>(orderInfo =>
                    {
                        ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(DetailViewModelMode.New, orderInfo);
                        viewModel.TryClose();
                    })));
            };
            // Only orders not yet fully delivered are offered.
            viewModel.SetFilter(0);
            ContainerViewModel.ActivateItem2(viewModel);
        }

        #endregion

        public override void Read()
        {
            Read(GetCurrentInfo());
        }

        public override void Read(OutWarehouseBillInfo info)
        {
            if (info == null)
            {
                return;
            }
            // Opens the separate read-only detail interface rather than the editable one used by
            // New and Modify.
            ViewManager.ShowDetail<IReadOutWarehouseBillDetailViewModel>(DetailViewModelMode.ReadOnly, info);
        }
    }
}
