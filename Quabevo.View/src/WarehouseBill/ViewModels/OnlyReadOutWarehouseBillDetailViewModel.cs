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
  internal class OnlyReadOutWarehouseBillDetailViewModel : ReadOutWarehouseBillDetailViewModel, IOnlyReadOutWarehouseBillDetailViewModel
  {


    /// <summary>
    /// This constructor sets no mode of its own, so the
    /// window behaves as the base configures it.
    /// </summary>
    public OnlyReadOutWarehouseBillDetailViewModel()
    {
    }
  }
}
