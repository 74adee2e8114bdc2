/*
 * Declares purchase invoices: listing by order number and saving one bill, besides common
 * handling.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface IPurchaseInvoiceService : Interface.ICommonHandler<PurchaseInvoiceBillInfo>
    {
        IEnumerable<PurchaseInvoiceBillInfo> GetList(string orderNo);
        
        void Save(PurchaseInvoiceBillInfo item);
    }
}
