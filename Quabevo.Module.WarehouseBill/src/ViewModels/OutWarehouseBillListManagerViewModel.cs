/*
 * Shows outbound warehouse bills not flagged as deleted, filters them by out date range, reason
 * and product text, and opens detail views to read, edit or create a bill. Data goes from the
 * injected repository into the base class's collection view, which is sorted by BillNo descending
 * on refresh. FilterItem then decides which rows stay visible. Deleting a bill first adds its line
 * quantities onto the matching stock records through the warehouse-info list manager, then runs
 * the base deletion. NotifyAll also notifies that same list manager, so both screens are updated
 * together.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.Repository.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using NHibernate;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Quabevo.Module.WarehouseBill.ViewModels
{
    public class OutWarehouseBillListManagerViewModel : BillListManagerViewModel<OutWarehouseBillInfo, IOutWarehouseBillDetailViewModel>, IOutWarehouseBillListManagerViewModel
    {
        /// <summary>
        /// Resolved from the container on every read rather than stored; the module registers that
        /// type as a single instance, so each read returns the same object.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return IocApp.Get<Interface.WarehouseBill.ViewModels.IContainerWarehouseBillManagerViewModel>();
            }
        }

        public override string DisplayName
        {
            get { return "采购出库单管理"; }
            set { base.DisplayName = value; }
        }

        /// <summary>
        /// The injected repository is kept in the base class field _repository, which every query
        /// in this class uses.
        /// </summary>
        public OutWarehouseBillListManagerViewModel(IWarehouseBillRepository repository)
        {
            this._repository = repository;
        }

        private Dictionary<string, string> _outreasons;

        public Dictionary<string, string> Outreasons
        {
            get { return _outreasons; }
        }


        public override void RefreshData()
        {
            // Rebuilt on each refresh with a single entry under the empty key, and the Outreason
            // search value is reset to the empty string right after, so a refresh clears any
            // reason filter.
            _outreasons = new Dictionary<string, string>()
            {
                { "", "全部" }
            };

            SetSearchValue("Outreason", "");

            base.RefreshData();

            // Loads every bill whose IsDeleted is false, sorted by BillNo descending; the query is
            // passed as a delegate, not as a ready list.
            InitInfoCollectionView(() => _repository.Query<OutWarehouseBillInfo>(x => x.IsDeleted == false).List(), "BillNo", ListSortDirection.Descending);

            // Notifies bindings, refreshes the collection view over the new rows, then sets
            // IsClearFilter.
            this.NotifyAll();
            this.InfoCollectionView.Refresh();
            this.IsClearFilter = true;
        }

        public override void NotifyAll()
        {
            base.NotifyAll();

            // The warehouse-info list manager is resolved here, and the null check skips it if
            // resolution yields nothing.
            IWarehouseInfoListManagerViewModel viewModel = IocApp.Get<IWarehouseInfoListManagerViewModel>();
            if (viewModel != null)
            {
                viewModel.NotifyAll();
            }
        }


        protected override void OnInitialize()
        {
            base.OnInitialize();

            // On initialization the same non-deleted query is bound with BillNo as the sort key,
            // with no sort direction given here.
            this.InitForViewCollection(() => _repository.Query<OutWarehouseBillInfo>(x => x.IsDeleted == false).List(), "BillNo");
        }
        protected override void OnActivate()
        {
            base.OnActivate();
        }




        public override void Read()
        {
            // Read, Modify and Delete return without doing anything when no row is selected; New
            // passes null because there is no existing bill to show.
            OutWarehouseBillInfo info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            ViewManager.ShowDetail<IReadOutWarehouseBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.Read, info);
        }
        public override void Modify()
        {
            OutWarehouseBillInfo info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.Modify, info);
        }
        public override void New()
        {
            ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.New, null);
        }

        protected override DateTime FilterCompareDate(OutWarehouseBillInfo info)
        {
            // Bills without an OutDate use new DateTime(), which is DateTime.MinValue
            // (0001-01-01), so they compare earlier than any real date.
            return info.OutDate.HasValue ? info.OutDate.Value : new DateTime();
        }

        /// <summary>
        /// Precondition: a bill must be selected, because GetCurrentInfo() is dereferenced without
        /// a check; Delete ensures this. Loads every WarehouseInfo row. For each product line with
        /// a nonzero quantity, it adds that quantity to the first row with the same ProdNo,
        /// treating missing values as 0. Example: NowQuantity 10 and a line Quantity of 3 gives 13.
        /// Lines with no matching row are skipped, and the changed rows go to the warehouse-info
        /// manager's ModifyInfos.
        /// </summary>
        private void UpdateWarehouse()
        {
            List<WarehouseInfo> warehouses = new List<WarehouseInfo>();
            var u9Itmes = _repository.Query<WarehouseInfo>().List();
            foreach (var item in GetCurrentInfo().ProdInfos)
            {
                if (item.Quantity != 0)
                {
                    var c = u9Itmes.FirstOrDefault(w => w.ProdNo == item.ProdNo);
                    if (c != null)
                    {
                        c.NowQuantity = (c.NowQuantity.HasValue ? c.NowQuantity.Value : 0) + (decimal)(item.Quantity.HasValue ? item.Quantity.Value : 0);
                        warehouses.Add(c);
                    }
                }
            }
            IocApp.Get<IWarehouseInfoListManagerViewModel>().ModifyInfos(warehouses);
        }
        public override void Delete()
        {
            OutWarehouseBillInfo info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }

            if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.YesNo) == MessageDialogResult.No)
            {
                return;
            }
            // Stock is adjusted before base.Delete runs, while the bill and its ProdInfos are
            // still the current selection; the entity is then refreshed through the repository.
            UpdateWarehouse();
            base.Delete();
            _repository.Refresh(info);

            MessagePopUpPanel.Show("Message_DeleteSuccessfully");
        }
        public override bool FilterItem(BillInfo info)
        {
            OutWarehouseBillInfo outInfo = info as OutWarehouseBillInfo;

            // The date range applies only when OutDate is set, so bills without a date pass both
            // bounds. Bounds compare calendar dates only, so a bill dated on the DateEnd day still
            // passes.
            if (outInfo.OutDate != null)
            {
                if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty())
                {
                    if (outInfo.OutDate.Value.Date < DateTime.Parse(SearchList["DateStart"]).Date)
                    {
                        return false;
                    }
                }
                if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty())
                {
                    if (outInfo.OutDate.Value.Date > DateTime.Parse(SearchList["DateEnd"]).Date)
                    {
                        return false;
                    }
                }
            }

            // An empty value or "0" means no reason filter. Otherwise the selected key is looked
            // up in Outreasons, and the bill's OutReason must contain the text found there.
            if (GetUsingSearchValue("Outreason").IsNotNullOrEmpty() && GetUsingSearchValue("Outreason") != "0" && !outInfo.OutReason.CompareContains(Outreasons[GetUsingSearchValue("Outreason")]))
            {
                return false;
            }

            // The ProdName search text matches if any product line's ProdName contains it, and
            // ProdCustomNo is checked next; the bill is hidden only when neither matches.
            if (GetUsingSearchValue("ProdName").IsNotNullOrEmpty())
            {
                if (!outInfo.ProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue("ProdName"))))
                {
                    if (!outInfo.ProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue("ProdName"))))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Counted with a database row-count query over all OutWarehouseBillInfo rows with no
        /// IsDeleted condition, so it can differ from the number of listed rows; the setter only
        /// forwards to the base.
        /// </summary>
        public override long? InfosCount
        {
            get
            {
                return _repository.Query<OutWarehouseBillInfo>().RowCount();
            }
            set
            {
                base.InfosCount = value;
            }
        }
    }
}
