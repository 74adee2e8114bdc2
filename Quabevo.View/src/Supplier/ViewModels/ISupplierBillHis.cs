/*
 * Requires implementers to expose one readable and writable string product number.
 */
#region using

using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;

#endregion

namespace Quabevo.View.Supplier.ViewModels
{
  public interface ISupplierBillHis
  {
     string ProdNo { get; set; }

  }
}
