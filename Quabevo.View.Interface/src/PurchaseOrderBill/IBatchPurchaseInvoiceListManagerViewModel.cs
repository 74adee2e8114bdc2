/*
 * Declares a list manager view model contract whose Show method takes a list of purchase order
 * bills and a close callback.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IBatchPurchaseInvoiceListManagerViewModel : IListManagerViewModel
    {
        /// <summary>
        /// The close callback receives an object argument.
        /// </summary>
        void Show(IList<PurchaseOrderBillInfo> infos, Action<object> actionWhenTryClose);
    }
}
