/*
 * Declares a list manager view model contract that adds only a settable parameterless callback.
 */
using System;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Infrastructure
{
    public interface IDeliveryAddressListManagerViewModel : IListManagerViewModel
    {
        Action UpdateModuleListAction { get; set; }
    }
}
