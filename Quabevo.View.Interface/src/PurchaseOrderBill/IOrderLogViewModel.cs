/*
 * Declares a screen view model contract that is initialised with a list of OrderLogInfo entries.
 */
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IOrderLogViewModel : IScreenViewModel
    {
        void Init(IList<OrderLogInfo> infos);
    }
}
