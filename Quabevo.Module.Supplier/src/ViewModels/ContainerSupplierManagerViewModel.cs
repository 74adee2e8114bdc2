/*
 * Hosts two supplier lists as child screens: one for normal suppliers and a recycle list for
 * deleted ones. Each list is resolved from the IoC container on first access and cached. The host
 * switches between them by Status. On activation with no active item, both lists are shown.
 * Refresh is passed to both lists, while tree-filter changes reach only the normal list.
 */
#region using...

using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Infrastructure.Common;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Shell.Interface.ViewModels;

#endregion

namespace Quabevo.Module.Supplier.ViewModels
{
    /// <summary>
    /// 供应商管理界面
    /// </summary>
    internal class ContainerSupplierManagerViewModel : ContainerManagerViewModel<SupplierInfo>, IContainerSupplierManagerViewModel
    {
        /// <summary>
        /// Both fields stay null until the matching property is first read.
        /// </summary>
        private INormalSupplierListManagerViewModel _normalSupplierListManagerViewModel;
        private IRecycleSupplierListManagerViewModel _recycleSupplierListManagerViewModel;

        #region Properties...

        /// <summary>
        /// 视图标题
        /// </summary>
        public override string DisplayName
        {
            get { return ModuleResources.ContainerSupplierManagerView_DisplayName; }
            set { base.DisplayName = value; }
        }

        public INormalSupplierListManagerViewModel NormalViewModel
        {
            // The first read resolves the instance from IocApp and stores it; later reads return
            // that same instance.
            get { return _normalSupplierListManagerViewModel ?? (_normalSupplierListManagerViewModel = IocApp.Get<INormalSupplierListManagerViewModel>()); }
        }

        public IRecycleSupplierListManagerViewModel RecycleViewModel
        {
            get { return _recycleSupplierListManagerViewModel ?? (_recycleSupplierListManagerViewModel = IocApp.Get<IRecycleSupplierListManagerViewModel>()); }
        }

        #endregion

        #region Override functions...
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Sets the selection mark during initialization, before any list is shown.
            this.SelectMarkName = "AllGroup";
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs only while no child is active, so later activations keep whatever list the user
            // left open.
            if (this.ActiveItem == null)
            {
                // The recycle list is shown first and the normal list second, so the normal list
                // is the last one shown.
                ViewManager.ShowList(RecycleViewModel);
                ViewManager.ShowList(NormalViewModel);
            }
        }

        public override IScreenViewModel GetListManagerViewModel(Status listManagerViewType)
        {
            // Every status other than Normal, Deleted included, maps to the recycle list.
            if (listManagerViewType == Status.Normal)
                return NormalViewModel;
            return RecycleViewModel;
        }

        public void ShowListManagerView(Status listManagerViewType)
        {
            // Unlike GetListManagerViewModel, a status that is neither Deleted nor Normal changes
            // nothing here.
            switch (listManagerViewType)
            {
                case Status.Deleted:
                    this.ShowScreenInMe(RecycleViewModel);
                    break;
                case Status.Normal:
                    this.ShowScreenInMe(NormalViewModel);
                    break;
                default:
                    break;
            }
        }

        public override void RefreshData()
        {
            ((IListManagerViewModel)NormalViewModel).RefreshData();
            ((IListManagerViewModel)RecycleViewModel).RefreshData();
        }

        #endregion

        #region Some override functiions related to list and item...

        public override void Read()
        {
        }

        public override void Modify()
        {
        }

        public override void New()
        {
        }
        #endregion

        /// <summary>
        /// Returns null instead of a single list; callers reach the two lists through
        /// GetListManagerViewModel or the two properties.
        /// </summary>
        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                return null;
            }
        }

        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            // Only the normal list receives the filter change; the recycle list keeps its current
            // filter.
            this.NormalViewModel.FilterSelectedItemChanged(e);
        }
    }
}
