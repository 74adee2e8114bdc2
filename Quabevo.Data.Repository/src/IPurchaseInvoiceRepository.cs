/*
 * Declares a repository for PurchaseInvoiceBillInfo that extends IRespository: a list by an
 * orderNo string, a single item by long id through GetMirror, and insert, update and delete.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface IPurchaseInvoiceRepository : IRespository
    {
        IEnumerable<PurchaseInvoiceBillInfo> GetList(string orderNo);

        PurchaseInvoiceBillInfo GetMirror(long id);

        void Insert(PurchaseInvoiceBillInfo item);

        void Update(PurchaseInvoiceBillInfo item);

        void Delete(PurchaseInvoiceBillInfo item);
    }
}
