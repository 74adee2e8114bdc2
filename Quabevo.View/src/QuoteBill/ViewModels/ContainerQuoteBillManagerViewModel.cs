/*
 * Container view model for quote bills. It opens the quote bill list when activated with nothing
 * shown. Each time the active child changes, it tells the shell view model to refresh its
 * IsSelectChildViewModelVisible binding.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.QuoteBill;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.QuoteBill.ViewModels
{
    class ContainerQuoteBillManagerViewModel : BussContainerManagerViewModel, IContainerQuoteBillManagerViewModel
    {
        protected override void OnActivate()
        {
            base.OnActivate();

            // Only the first activation with an empty container loads the list; an existing child
            // is kept.
            if (this.ActiveItem == null)
            {
                ViewManager.ShowList<IQuoteBillListManagerViewModel>();
            }
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            // Resolved from the container on every read rather than cached.
            get { return ClassFactory.GetInstance<IQuoteBillListManagerViewModel>(); }
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            // The shell's child-visibility binding depends on which item is active, so it is
            // refreshed after each switch.
            ClassFactory.GetInstance<IShellViewModel>().NotifyOfPropertyChange("IsSelectChildViewModelVisible");
        }
    }
}
