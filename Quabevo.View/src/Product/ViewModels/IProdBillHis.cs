/*
 * Requires implementers to expose a readable and writable supplier entity, referenced by full type
 * name.
 */
#region using

using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;

#endregion

namespace Quabevo.View.Product.ViewModels
{
  public interface IProdBillHis
  {
    Quabevo.Data.Entity.SupplierInfo SupplierInfo { get; set; }

  }
}
