/*
 * Requires implementers to expose one readable and writable string bill number.
 */
#region using

using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;

#endregion

namespace Quabevo.View.Contract.ViewModels
{
  public interface IContractBillHis
  {
    string BillNo { get; set; }
  }
}
