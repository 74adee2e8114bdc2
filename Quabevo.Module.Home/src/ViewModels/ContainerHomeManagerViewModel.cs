/*
 * Hosts the home screen. On activation it opens the IHomeViewModel list through ViewManager unless
 * an item is already active. Every read, modify, new and list-manager member of
 * ContainerManagerViewModel throws NotSupportedException, so shared code must not call them on
 * this container.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.Home.ViewModels
{
    class ContainerHomeManagerViewModel : ContainerManagerViewModel<ProdInfo>, IContainerHomeManagerViewModel
    {
        #region Overrides of ContainerManagerViewModel

        protected override void OnActivate()
        {
            base.OnActivate();
            // Reactivation keeps the current item rather than opening the list again.
            if (ActiveItem != null) return;
            ViewManager.ShowList<IHomeViewModel>();
        }

        public override void Read()
        {
            throw new System.NotSupportedException();
        }

        public override void Modify()
        {
            throw new System.NotSupportedException();
        }

        public override void New()
        {
            throw new System.NotSupportedException();
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            get { throw new System.NotSupportedException(); }
        }
        #endregion
    }
}
