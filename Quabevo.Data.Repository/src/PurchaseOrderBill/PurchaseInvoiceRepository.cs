/*
 * Stores the invoices attached to purchase orders and finds them by order number through
 * FK_BILL_NO or by Id. Deletion only sets IsDeleted and saves through Modify.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository.PurchaseOrderBill
{
    public class PurchaseInvoiceRepository : Respository<PurchaseInvoiceBillInfo>, IPurchaseInvoiceRepository
    {
        public IEnumerable<PurchaseInvoiceBillInfo> GetList(string orderNo)
        {
            return GetListByCondition(r => r.FK_BILL_NO, orderNo);
        }

        public PurchaseInvoiceBillInfo GetMirror(long id)
        {
            // Returns the first invoice whose Id matches, or null when none does.
            return GetListByCondition(r => r.Id, id).FirstOrDefault();
        }

        public void Insert(PurchaseInvoiceBillInfo item)
        {
            // Checks the bill number for the purchase-invoice module before the row is added.
            PrimaryNumChecker.Check(SystemModule.PurchaseInvoice, item.BillNo);
            Add(item);
        }

        public void Update(PurchaseInvoiceBillInfo item)
        {
            Modify(item);
        }

        public void Delete(PurchaseInvoiceBillInfo item)
        {
            item.IsDeleted = true;
            Modify(item);
        }
    }
}
