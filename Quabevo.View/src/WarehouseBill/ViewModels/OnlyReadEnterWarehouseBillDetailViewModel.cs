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
  /// <summary>
  /// Read-only variant of the stock-in detail; only the mode differs, so edit commands stay disabled.
  /// </summary>
  internal class OnlyReadEnterWarehouseBillDetailViewModel : ReadEnterWarehouseBillDetailViewModel, IOnlyReadEnterWarehouseBillDetailViewModel
  {
    public OnlyReadEnterWarehouseBillDetailViewModel()
    {
      // Runs after the base constructor, so the read-only mode overrides the base's default.
      DetailViewModelMode = DetailViewModelMode.ReadOnly;
    }
  }
}
