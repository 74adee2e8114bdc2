/*
 * Home-area container that registers its own assembly with Caliburn.Micro's AssemblySource so that
 * views in it can be resolved. On activation it opens the home list only when no item is active
 * yet.
 */
using System.Reflection;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Home;
using Caliburn.Micro;

namespace Quabevo.View.Home.ViewModels
{
    class ContainerHomeManagerViewModel : BussContainerManagerViewModel, IContainerHomeManagerViewModel
    {
        public ContainerHomeManagerViewModel()
        {
            var asm = Assembly.GetExecutingAssembly();
            // The Contains check keeps repeated constructions from adding the same assembly twice.
            if (!AssemblySource.Instance.Contains(asm))
                AssemblySource.Instance.Add(asm);
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            if (ActiveItem != null)
            {
                // Re-activation keeps the current item instead of opening a second home list.
                return;
            }
            ViewManager.ShowList<IHomeViewModel>();
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            get { return null; }
        }



    }
}
