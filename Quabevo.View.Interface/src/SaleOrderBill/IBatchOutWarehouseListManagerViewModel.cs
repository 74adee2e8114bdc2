/*
 * Declares a list manager view model contract that is initialised with a list of sale order bills
 * and given a close callback.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.SaleOrderBill
{
    public interface IBatchOutWarehouseListManagerViewModel : IListManagerViewModel
    {
        void Initial(IList<SaleOrderBillInfo> sourceBillInfos);

        /// <summary>
        /// The callback is set separately from Initial and receives an object argument.
        /// </summary>
        void SetClosedAction(Action<object> actionWhenTryClose);
    }
}
