/*
 * Container view model that hosts the quote-bill screens. On activation it opens the quote-bill
 * list when nothing is active yet, and it exposes that list view model by resolving it from the
 * IoC container.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.QuoteBill.ViewModels;

using Caliburn.Micro;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.QuoteBill.ViewModels
{
    class ContainerQuoteBillManagerViewModel : ContainerManagerViewModel<QuoteBillInfo>, IContainerQuoteBillManagerViewModel
    {
        #region Override
        protected override void OnActivate()
        {
            base.OnActivate();
            // Checking ActiveItem keeps an already open screen in place when the container is
            // reactivated.
            if (this.ActiveItem == null)
            {
                ViewManager.ShowList<IQuoteBillListManagerViewModel>();
            }
        }

        #region ContainerQuoteBillManager 形态循环

        public override void Read()
        {
            throw new System.NotImplementedException();
        }

        public override void Modify()
        {
            throw new System.NotImplementedException();
        }

        public override void New()
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #endregion

        public override IListManagerViewModel ListManagerViewModel
        {
            // The view model is resolved on every access instead of being stored in a field.
            get { return Core.Container.IocApp.Get<IQuoteBillListManagerViewModel>(); }
        }

      
    }
}
