/*
 * Container view model for purchase order bills whose list pane is a purchase order bill list
 * manager fetched from the IoC container.
 */
using System;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Infrastructure;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    class ContainerPurchaseOrderBillManagerViewModel : ContainerManagerViewModel<PurchaseOrderBillInfo>, IContainerPurchaseOrderBillManagerViewModel
    {
        /// <summary>
        /// Filled on the first read of ListManagerViewModel and reused afterwards, so every later
        /// access returns that same instance.
        /// </summary>
        IListManagerViewModel _listManagerViewModel;
        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // Null is passed as the resolve argument.
                return _listManagerViewModel ?? (_listManagerViewModel = IocApp.Get<IPurchaseOrderBillListManagerViewModel>(null));
            }
        }
        public override void Read()
        {
            throw new NotImplementedException();
        }

        public override void Modify()
        {
            throw new NotImplementedException();
        }

        public override void New()
        {
            throw new NotImplementedException();
        }
    }
}
