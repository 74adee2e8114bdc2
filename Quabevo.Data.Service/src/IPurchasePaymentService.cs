/*
 * Declares purchase payments: listing by order number and saving one bill, besides common
 * handling.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface IPurchasePaymentService : Interface.ICommonHandler<PurchasePaymentBillInfo>
    {
        IEnumerable<PurchasePaymentBillInfo> GetList(string orderNo);
        
        void Save(PurchasePaymentBillInfo item);
    }
}
