/*
 * Keeps all behaviour of the base check-bill detail view model and only switches the detail mode
 * to read-only.
 */
#region using

using System;
using Quabevo.Core.Common;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface.WarehouseBill;
using Microsoft.Win32;
using Action = System.Action;

#endregion

namespace Quabevo.View.WarehouseBill.ViewModels
{
  internal class OnlyReadCheckWarehouseBillDetailViewModel : ReadCheckWarehouseBillDetailViewModel, IOnlyReadCheckWarehouseBillDetailViewModel
  {
    public OnlyReadCheckWarehouseBillDetailViewModel()
    {
      // Base constructors run first, so this assignment replaces any mode the base set.
      DetailViewModelMode = DetailViewModelMode.ReadOnly;
    }

  }
}
