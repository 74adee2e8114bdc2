/*
 * Presents one product record read-only and acts as a hub for editing or copying it. InitRead
 * finds the list manager the record came from and shares its collection view, and BackListManager
 * later returns to that list or to the previous screen. Modify and Copy open a second detail view
 * model as the active item. Changing the active item toggles the slider animation.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Base.Specific;
using Quabevo.View.Interface;
using Quabevo.View.Product.Views;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.Product.ViewModels
{
    /// <summary>
    /// MEF gives each import its own instance, so per-record state such as the remembered list
    /// manager is not shared between open records.
    /// </summary>
    [Export(typeof(IReadProductDetailViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class ReadProductDetailViewModel : ProductDetailViewModel, IReadProductDetailViewModel
    {
        /// <summary>
        /// The list screen this record was opened from, set in InitRead and used by BackListManager
        /// to navigate back; it stays null until InitRead assigns it.
        /// </summary>
        private IListManagerViewModel _containerActiveItem = null;
        public ReadProductDetailViewModel()
        {
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        public ReadProductDetailViewModel(IProdInfoService _prodInfoService, ICommonParamService _commonParamService, ICheckWarehouseBillInfoService _checkWarehouseBillInfoService)
            : base(_prodInfoService, _commonParamService, _checkWarehouseBillInfoService)
        {
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        /// <summary>
        /// Runs only once per instance, because a loaded CurrentInfo causes an early return. A
        /// ProdInfo argument selects the normal product list manager, while a null argument uses
        /// the container's active screen. Any other argument leaves the list manager unchanged.
        /// Sharing that manager's InfoCollectionView before calling base.InitRead lets the detail
        /// view page through the same records as the list.
        /// </summary>
        public override void InitRead(object obj)
        {
            if (CurrentInfo != null)
            {
                return;
            }

            if (obj != null)
            {
                if (obj is ProdInfo)
                {
                    this._containerActiveItem = ClassFactory.GetInstance<INormalProductListManagerViewModel>();
                }
            }
            else
            {
                this._containerActiveItem = ContainerViewModel.GetActiveItem() as IListManagerViewModel;
            }

            if (null != this._containerActiveItem && this._containerActiveItem.InfoCollectionView != null)
            {
                InfoCollectionView = this._containerActiveItem.InfoCollectionView;
            }

            base.InitRead(obj);
        }

        public override void BackListManager()
        {
            // A recorded previous screen takes priority; otherwise this view closes and the
            // container shows the list manager remembered by InitRead.
            var previoseModel = ContainerViewModel.GetPrevioseModel();
            if (previoseModel != null)
            {
                ViewManager.ShellViewModel.ShowScreenInMe(previoseModel);
            }
            else
            {
                TryClose();
                this.ContainerViewModel.ShowScreenInMe(this._containerActiveItem);
            }
        }

        [Authority(Module = ModuleAuthority.Modify)]
        [SkipWhenContentExists]
        public override void Modify()
        {
            // Marks the product's category in the list manager before editing, so the list can
            // reflect it.
            ClassFactory.GetInstance<INormalProductListManagerViewModel>().MarkPreviewCategoryInfo(this.CurrentInfo.CategoryInfo);

            var viewModel = ClassFactory.GetInstance<IProductDetailViewModel>();
            viewModel.DetailViewModelMode = DetailViewModelMode.Modify;
            // The callback refreshes this read-only view after the edit view reports a change.
            viewModel.Init(this.CurrentInfo, o => this.NotifyCurrentChanged());
            ActivateItem(viewModel);
        }

        [SkipWhenContentExists]
        [Authority(Module = ModuleAuthority.Add)]
        public override void Copy()
        {
            // Stops before any view is created when the product count limit has been reached.
            if (base.IsOverLimit(QuabevoRequestInfo.QuabevoCheckLimitRequestInfo.ParamModule.ProdInfo))
            {
                return;
            }

            var viewModel = ClassFactory.GetInstance<IProductDetailViewModel>();
            viewModel.DetailViewModelMode = DetailViewModelMode.New;
            // Opens in New mode seeded from the current record, with no callback, so this view is
            // not refreshed afterwards.
            viewModel.Init(this.CurrentInfo, null);
            ActivateItem(viewModel);
        }

        public void QuickFindSupplier()
        {
            ClassFactory.GetInstance<INormalProductListManagerViewModel>().QuickFindSupplier();
        }

        public override ContentControl ActiveItemControl
        {
            get
            {
                var view = this.GetView();
                var productView = view as ReadProductDetailView;
                // Returns null when the view is not yet attached or is of another type.
                if (productView == null) return null;
                return productView.ActiveItem;
            }
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            // Expands the slider when it is closed and collapses it when it is open, each time the
            // active item changes.
            if (!this._isSliderOpen)
            {
                this.BeginExpandAnimation();
            }
            else
            {
                BeginCollapseAnimation();
            }
        }
    }
}
