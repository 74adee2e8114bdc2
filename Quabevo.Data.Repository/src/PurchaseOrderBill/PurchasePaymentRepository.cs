/*
 * Stores the payments attached to purchase orders and finds them by order number through
 * FK_BILL_NO or by Id. Deletion only sets IsDeleted and saves through Modify.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository.PurchaseOrderBill
{
    public class PurchasePaymentRepository : Respository<PurchasePaymentBillInfo>, IPurchasePaymentRepository
    {
        public IEnumerable<PurchasePaymentBillInfo> GetList(string orderNo)
        {
            return GetListByCondition(r => r.FK_BILL_NO, orderNo);
        }

        public PurchasePaymentBillInfo GetMirror(long id)
        {
            // Returns the first payment whose Id matches, or null when none does.
            return GetListByCondition(r => r.Id, id).FirstOrDefault();
        }

        public void Insert(PurchasePaymentBillInfo item)
        {
            // Checks the bill number for the purchase-payment module before the row is added.
            PrimaryNumChecker.Check(SystemModule.PurchasePayment, item.BillNo);
            Add(item);
        }

        public void Update(PurchasePaymentBillInfo item)
        {
            Modify(item);
        }

        public void Delete(PurchasePaymentBillInfo item)
        {
            item.IsDeleted = true;
            Modify(item);
        }
    }
}
