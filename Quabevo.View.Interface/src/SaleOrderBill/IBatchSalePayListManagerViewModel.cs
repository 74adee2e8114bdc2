/*
 * Declares a contract that extends both IListManagerViewModel and IScreenViewModel, with a Show
 * method taking sale order bills and a close callback.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.SaleOrderBill
{
    public interface IBatchSalePayListManagerViewModel : IListManagerViewModel, IScreenViewModel
    {
        /// <summary>
        /// The close callback receives an object argument.
        /// </summary>
        void Show(IList<SaleOrderBillInfo> infos, Action<object> actionWhenTryClose);
    }
}
