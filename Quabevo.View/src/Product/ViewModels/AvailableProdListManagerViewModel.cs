/*
 * Shows the products linked to one supplier and lets the user add or remove those links. Loading,
 * adding and removing all key on CurrentInfo.SupplierNo, so a supplier must be set before any of
 * them runs. The shared list and selection logic live in the base class, which calls the overrides
 * here. Adding opens a multi-selection product list inside the supplier container, with the
 * products already linked pre-selected.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Product;
using Caliburn.Micro;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Product.ViewModels
{
    /// <summary>
    /// 供应商关联的产品视图
    /// </summary>
    class AvailableProdListManagerViewModel : HasSelectedProdListManagerViewModel<SupplierInfo, ProdInfo>, IAvailableProdListManagerViewModel
    {
        protected override void RefreshCollectionView()
        {
            // With no supplier chosen there is nothing to load, so the current list is left as it
            // is.
            if (CurrentInfo == null)
                return;

            this.QuabevoRequest(() => QuabevoSupplierRequestInfo.GetAvailableProdList(CurrentInfo.SupplierNo),
                (x) => x.SaftyInvoke<QuabevoSupplierAvailableProdResponse>(ar =>
                {
                    // A null Infos becomes an empty list, so the view is cleared rather than left
                    // showing the previous supplier's products.
                    var list = new ObservableCollection<ProdInfo>((List<ProdInfo>)ar.Infos ?? new List<ProdInfo>());
                    InitInfoCollectionView(list);
                    NotifyOfPropertyChange(() => InfoCollectionView);
                }));
        }

        protected override QuabevoResponseInfoBase DeleteHasSelectedProdWithResponse(IList<string> prodNos)
        {
            // Each chosen product is unlinked from this one supplier only, so the supplier number
            // is wrapped in a one-item list.
            return QuabevoProductRequestInfo.DeleteAvailableSupplier(prodNos, new List<string>{ CurrentInfo.SupplierNo });
        }

        protected override QuabevoResponseInfoBase AddHasSelectedProdWithResponse(IList<string> prodNos)
        {
            return QuabevoProductRequestInfo.AddAvailableSupplier(prodNos, new List<string> { CurrentInfo.SupplierNo });
        }

        /// <summary>
        /// The override only calls the base method and carries the Supplier module authority
        /// attribute; AddNew below follows the same pattern.
        /// </summary>
        [Authority(Module = ModuleAuthority.Supplier)]
        public override void RemoveRelation(ProdInfo prodToRemove)
        {
            base.RemoveRelation(prodToRemove);
        }

        [Authority(Module = ModuleAuthority.Supplier)]
        public override void AddNew()
        {
            base.AddNew();
        }

        protected override void ShowViewModel(IProductMultiSelectionListManagerViewModel viewModel)
        {
            // The linked products are marked by UsingProdNo before the view is activated, so they
            // appear selected when it opens.
            viewModel.InitDefaultSelectStates(Infos.Select(c => c.UsingProdNo).ToList());
            ClassFactory.GetInstance<IContainerSupplierManagerViewModel>().ActivateItem2(viewModel);
            ClassFactory.GetInstance<IContainerSupplierManagerViewModel>().OpenSelectionContentControl();
        }
    }
}
