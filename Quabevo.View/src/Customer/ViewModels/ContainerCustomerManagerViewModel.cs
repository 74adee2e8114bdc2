/*
 * A container screen for customer management. A static constructor runs once and registers this
 * assembly with Caliburn.Micro's AssemblySource, so views in it can be found by convention. The
 * same constructor resolves the customer list view model from ClassFactory into a static field
 * that every instance shares. The container reports that list as its ListManagerViewModel and
 * reads its title from the language resources. Each time it is activated, it shows the list inside
 * itself.
 */
using System;
using System.Linq;
using System.Reflection;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Caliburn.Micro;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Customer.Views;

namespace Quabevo.View.Customer.ViewModels
{
    class ContainerCustomerManagerViewModel : BussContainerManagerViewModel, IContainerCustomerManagerViewModel
    {
        static ContainerCustomerManagerViewModel()
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            // The Contains check stops the assembly from being added twice if it is already
            // registered.
            if (!AssemblySource.Instance.Contains(currentAssembly))
            {
                AssemblySource.Instance.Add(currentAssembly);
            }

            // This is resolved once per process, so every container instance returns this same
            // list view model.
            ViewModel = ClassFactory.GetInstance<ICustomerListManagerViewModel>();
        }

        public override string DisplayName
        {
            get
            {
                // The getter always reads the resource key, so a value passed to the setter is
                // stored in the base but never returned here.
                return LanguageReader.GetValue("CustomerManage");
            }
            set
            {
                base.DisplayName = value;
            }
        }

        private static readonly ICustomerListManagerViewModel ViewModel;

        public override IListManagerViewModel ListManagerViewModel
        {
            get { return ViewModel; }
        }

        /// <summary>
        /// 消息列表
        /// </summary>
        public override PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                ContainerCustomerManagerView CurrentView = this.GetView() as ContainerCustomerManagerView;
                // Uses the popup of ContainerCustomerManagerView when that is the current view,
                // and otherwise falls back to the base panel.
                return CurrentView != null ? CurrentView.MessagePopup : base.MessagePopUpPanel;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Each activation shows the list again in this container and marks the child view as closed.
            ShowScreenInMe(ListManagerViewModel);
            IsSelectChildViewModelOpened = false;
        }
    }

}
