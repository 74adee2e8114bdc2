/*
 * Declares a list manager view model contract that is initialised with a list of purchase order
 * bills and given a close callback.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IBatchEnterWarehouseListManagerViewModel : IListManagerViewModel
    {
        void Initial(IList<PurchaseOrderBillInfo> sourceBillInfos);

        /// <summary>
        /// The callback is set separately from Initial and receives an object argument.
        /// </summary>
        void SetClosedAction(Action<object> actionWhenTryClose);
    }
}
