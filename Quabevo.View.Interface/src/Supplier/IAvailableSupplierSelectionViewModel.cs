/*
 * Declares a read-only supplier list manager contract plus a settable callback that takes a list
 * of suppliers.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using System;
using System.Collections.Generic;

namespace Quabevo.View.Interface.Supplier
{
    public interface IAvailableSupplierSelectionViewModel : IReadOnlyListManagerViewModel<SupplierInfo>
    {
        Action<IList<SupplierInfo>> SelectAllAction { get; set; }
    }
}
