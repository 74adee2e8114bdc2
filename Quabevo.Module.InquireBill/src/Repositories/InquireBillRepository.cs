/*
 * Counts inquiry bills that are not deleted and have no non-deleted quote bill pointing at them
 * through FK_INQUIRE_BILL_NO, using the SQL query helper inherited from BillRepository.
 */
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Autofac;

namespace Quabevo.Module.InquireBill.Repositories
{
    public class InquireBillRepository : BillRepository, IInquireBillRepository
    {
        public long CountNoQuotationInquire()
        {
            return CreateSQLQuery("select count(*) from BILL_INQUIRE i where not exists" +
                "(select * from BILL_QUOTE q where i.BillNo=q.FK_INQUIRE_BILL_NO and q.IsDeleted=0) and i.IsDeleted=0")
                .UniqueResult<long>();
        }
    }
}
