/*
 * Manages the suppliers attached to an inquiry bill in BILL_INQUIRE_SUPPLIER_INFO. Update, insert
 * and delete pass straight to the base Modify, Add and Remove.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public class SupplierInfoOfInquireRepository : Respository<SupplierInfoOfInquire>,ISupplierInfoOfInquireRepository
    {
        public SupplierInfoOfInquireRepository()
        {

        }

        public void UpdateSupplierInfoOfBill(SupplierInfoOfInquire item)
        {
            this.Modify(item);
        }

        public List<SupplierInfoOfInquire> GetSupplierInfoOfBills(string billNo)
        {
            // There is no IsDeleted filter. Returns every row for the bill number, or an empty
            // list.
            return GetList("select * from BILL_INQUIRE_SUPPLIER_INFO where FK_BILL_NO=@billNo",new {billNo=billNo }).ToList();
        }

        public void DeleteSupplierInfoOfBill(SupplierInfoOfInquire item)
        {
            // Goes through the base Remove instead of setting an IsDeleted flag.
            this.Remove(item);
        }

        public void InsertSupplierInfoOfBill(SupplierInfoOfInquire item)
        {
            this.Add(item);
        }
    }
}
