/*
 * Hosts contract containers that all share one static left-hand list view model, created once when
 * the type is first used. Activation shows that list only while no item is active. Each change of
 * active item asks the shell to re-check whether the left menu can collapse.
 */
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Contract;
using Caliburn.Micro;
using System;
using System.Reflection;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Contract.ViewModels
{
    internal class ContainerContractManagerViewModel : BussContainerManagerViewModel, IContainerContractManagerViewModel
    {
        /// <summary>
        /// 容器管理->左边列表视图
        /// </summary>
        public static IContractListManagerViewModel ContractListManagerViewModel;

        static ContainerContractManagerViewModel()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // Registering this assembly lets Caliburn.Micro find views for its view models, and
            // the check stops it being added twice.
            if (!AssemblySource.Instance.Contains(asm)) AssemblySource.Instance.Add(asm);

            // Resolved once for the type, so every container instance shows the same list.
            ContractListManagerViewModel = ClassFactory.GetInstance<IContractListManagerViewModel>();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            if (ActiveItem == null)
            {
                ViewManager.ShowList(ContractListManagerViewModel);
                NotifyOfPropertyChange(() => ContractListManagerViewModel);
            }
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                return ContractListManagerViewModel;
            }
        }

        protected override void ChangeActiveItem(Quabevo.Core.ViewModelComponent.Interfaces.IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);

            //控制左边菜单 是否可以收拢
            ClassFactory.GetInstance<IShellViewModel>().NotifyOfPropertyChange("IsSelectChildViewModelVisible");
        }
    }
}
