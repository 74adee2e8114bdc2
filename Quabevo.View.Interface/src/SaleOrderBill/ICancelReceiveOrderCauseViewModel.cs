/*
 * Screen view model contract that adds one member, which registers a callback taking a single
 * string.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.SaleOrderBill
{
    public interface ICancelReceiveOrderCauseViewModel : IScreenViewModel
    {
        void SetConfirmAction(Action<string> action);
    }
}
