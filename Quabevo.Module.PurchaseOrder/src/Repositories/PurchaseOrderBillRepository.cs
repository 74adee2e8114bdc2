/*
 * Counts purchase orders with raw SQL through the inherited CreateSQLQuery, and each method
 * returns a single number from UniqueResult<long>.
 */
using Quabevo.Core.NH;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;

namespace Quabevo.Module.PurchaseOrder.Repositories
{
    public class PurchaseOrderBillRepository : BillRepository, IPurchaseOrderBillRepository
    {
        public long CountNonDelivery()
        {
            return
                CreateSQLQuery(@"select count(*) num
from 
(
 select a.BillNo,sum(case when b.Quantity>ifnull(c.ReceiverQuantity,0) and c.DeliveryCompletedQuantity is null then 1 else 0 end) isbfjf from BILL_PURCHASE_ORDER a 
 inner join BILL_PROD_INFO b on a.BillNo =b.FK_BILL_NO
 left join BILL_PROD_INFO_OF_PURCHASE_ORDER c on b.ID=c.id 
 where a.isdeleted=0
 group by a.BillNo
) a
where isbfjf>0"
            ).UniqueResult<long>();
        }
        /// <summary>
        /// Counts non-deleted orders whose summed PaymentAmount is at least AggregateAmount; the
        /// inner join drops orders with no payment records.
        /// </summary>
        public long CountNonPayment()
        {
            return
                CreateSQLQuery(
                    @"select count(*)
from BILL_PURCHASE_ORDER o 
inner join (
select BillNo,sum(PaymentAmount) PaymentAmount  from BILL_RECORD_INFO_OF_PAYMENTRECORD group by BillNo) p 
on o.BillNo=p.BillNo and o.AggregateAmount<=p.PaymentAmount
where o.IsDeleted=0").UniqueResult<long>();
        }
    }
}
