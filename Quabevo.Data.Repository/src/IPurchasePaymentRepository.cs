/*
 * Declares a repository for PurchasePaymentBillInfo that extends IRespository, with the same shape
 * as the purchase invoice repository: list by orderNo, GetMirror by id, insert, update, delete.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface IPurchasePaymentRepository : IRespository
    {
        IEnumerable<PurchasePaymentBillInfo> GetList(string orderNo);

        PurchasePaymentBillInfo GetMirror(long id);

        void Insert(PurchasePaymentBillInfo item);

        void Update(PurchasePaymentBillInfo item);

        void Delete(PurchasePaymentBillInfo item);
    }
}
