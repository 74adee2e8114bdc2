/*
 * Extends the list-manager view-model contract with one member that receives sale order bills and
 * a close-attempt callback.
 */
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using System;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IBatchSalePayListManagerViewModel : IListManagerViewModel
    {
        void Show(IList<SaleOrderBillInfo> infos, Action<object> actionWhenTryClose);
    }
}
