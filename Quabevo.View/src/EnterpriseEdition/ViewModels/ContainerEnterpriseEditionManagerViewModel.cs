/*
 * Registers its own assembly with Caliburn.Micro's AssemblySource so views here can be found, then
 * adapts the container base for this edition. It exposes no list manager, closes child selection
 * on each activation, and takes its message popup from the inquiry detail view when that view is
 * attached.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.EnterpriseEdition;
using Caliburn.Micro;
using System.Reflection;

namespace Quabevo.View.EnterpriseEdition.ViewModels
{
    internal class ContainerEnterpriseEditionManagerViewModel : BussContainerManagerViewModel, IContainerEnterpriseEditionManagerViewModel
    {
        static ContainerEnterpriseEditionManagerViewModel()
        {
            // Runs once per type, before first use; the Contains check keeps a second registration
            // out when the assembly is already listed.
            var assembly = Assembly.GetExecutingAssembly();
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }
        }

        public override Core.ViewModelComponent.Interfaces.IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // Callers of this container always get null for the list manager.
                return null;
            }
        }


        protected override void OnActivate()
        {
            base.OnActivate();
            // Set after base activation so every activation starts with child selection closed.
            IsSelectChildViewModelOpened = false;
        }

        public override PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                var _view = GetView() as InquiryAndQuotation.Views.ContainerInquiryDetailManagerView;
                if (_view != null)
                {
                    return _view.MessagePopup;
                }
                else
                {
                    // Used when no view is attached or it is another view type.
                    return base.MessagePopUpPanel;
                }
            }
        }


    }
}
