/*
 * Declares a list manager view model contract whose Show method takes a list of sale order bills
 * and a close callback.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IBatchSaleInvoiceListManagerViewModel : IListManagerViewModel
    {
        /// <summary>
        /// Takes SaleOrderBillInfo items even though the namespace is PurchaseOrderBill.
        /// </summary>
        void Show(IList<SaleOrderBillInfo> infos, Action<object> actionWhenTryClose);
    }
}
