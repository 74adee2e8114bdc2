/*
 * Shows one supplier read-only and links it back to the list it came from and forward to a new
 * purchase order. On its first InitRead, a SupplierInfo argument picks the normal or recycle list
 * manager by its status. Any other argument takes the container's active item instead. The chosen
 * manager's collection view is reused before the base initialisation runs. BackListManager closes
 * this screen and shows that manager again, while OrderFromSupplier fills a new purchase order
 * from the current supplier and opens it in add mode.
 */
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.Supplier.ViewModels
{
    internal class ReadSupplierDetailViewModel : SupplierDetailViewModel, IReadSupplierDetailViewModel
    {
        /// <summary>
        /// Set by InitRead and shown again by BackListManager; stays null when the container's
        /// active item is not a list manager.
        /// </summary>
        private IListManagerViewModel _containerActiveItem;

        public string RegisteredCapital
        {
            get
            {
                // Null or empty capital gives null rather than a bare unit and currency; otherwise
                // "500" becomes "500" followed directly by the unit text and currency text, with
                // no separators.
                if (string.IsNullOrEmpty(CurrentInfo.RegisteredCapital))
                {
                    return null;
                }
                return CurrentInfo.RegisteredCapital + CurrentInfo.RegisteredCapitalUnitText +
                       CurrentInfo.RegisteredCapitalCurrencyText;
            }
        }

        public ReadSupplierDetailViewModel(ISupplierRepository supplierRepository)
            : base(supplierRepository)
        {
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        public override void InitRead(object obj)
        {
            // Only the first call does any work; once _currentInfo is set, later calls return
            // early and keep the first chosen list manager.
            if (_currentInfo != null)
            {
                return;
            }

            if (obj is SupplierInfo)
            {
                if ((obj as SupplierInfo).Status == StatusNormalRecycle.NotRecycle)
                {
                    _containerActiveItem = IocApp.Get<INormalSupplierListManagerViewModel>();
                }
                else
                {
                    _containerActiveItem = IocApp.Get<IRecycleSupplierListManagerViewModel>();
                }
            }
            else
            {
                // The as-cast gives null for a non-list-manager item, so _infoCollectionView is
                // then left as it was.
                _containerActiveItem = ContainerViewModel.GetActiveItem() as IListManagerViewModel;
            }

            if (_containerActiveItem != null)
            {
                _infoCollectionView = _containerActiveItem.InfoCollectionView;
            }

            base.InitRead(obj);
        }

        public override void BackListManager()
        {
            TryClose();
            ContainerViewModel.ShowScreenInMe(_containerActiveItem);
        }

        public void OrderFromSupplier()
        {
            PurchaseOrderBillInfo info = PurchaseOrderBillInfo.New();
            // Adds one blank product line so the new order opens with a row to fill in.
            info.ProdInfos.Add(ProdInfoOfPurchaseOrder.New());
            info.SupplierInfo = CurrentInfo;
            info.SupplierName = CurrentInfo.SupplierName;
            // Contact fields come only from the first contacter; with no contacters they keep
            // whatever PurchaseOrderBillInfo.New() set.
            if (CurrentInfo.ContacterInfos != null &&
                CurrentInfo.ContacterInfos.Any())
            {
                info.SupplierContacterName = CurrentInfo.ContacterInfos.FirstOrDefault().ContacterName;
                info.SupplierMobie = CurrentInfo.ContacterInfos.FirstOrDefault().Mobie;
                info.SupplierTelCountryNo = CurrentInfo.ContacterInfos.FirstOrDefault().TelCountryNo;
                info.SupplierTelNo = CurrentInfo.ContacterInfos.FirstOrDefault().TelNo;
                info.SupplierFaxCountryNo = CurrentInfo.ContacterInfos.FirstOrDefault().FaxCountryNo;
                info.SupplierFaxNo = CurrentInfo.ContacterInfos.FirstOrDefault().FaxNo;
                info.SupplierEmail = CurrentInfo.ContacterInfos.FirstOrDefault().Email;
            }
            info.BankAccount = CurrentInfo.BankAccount;
            info.OpeningBank = CurrentInfo.OpeningBank;

            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.Add, info);
        }
    }
}
