/*
 * Contract for a list manager view model that can be shown with a list of purchase order bills and
 * a callback.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using System;
using System.Collections.Generic;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IBatchInvoiceListManagerViewModel : IListManagerViewModel
    {
        void Show(IList<PurchaseOrderBillInfo> infos, Action<object> actionWhenTryClose);
    }
}
