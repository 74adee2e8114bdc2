/*
 * Declares the purchase-requisition contract over ICommonHandler for PurchaseRequisitionBillInfo.
 * It covers lookups by id or bill number, a mirror by id, a listing, and product and attachment
 * rows per bill. It also covers order status, a related-bill check, and saving one bill or a list.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    public interface
        IPurchaseRequisitionService : Quabevo.Data.Service.Interface.ICommonHandler<Quabevo.Data.Entity.PurchaseRequisitionBillInfo>
    {
        Quabevo.Data.Entity.PurchaseRequisitionBillInfo GetMirror(long id);
        List<PurchaseRequisitionBillInfo> GetPurchaseRequisitionBillInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        string GetOrderStatus(string billINo);
        List<ProdInfoOfPurchaseRequisition> GetProdInfoOfBills(string billNo);
        IList<AttachmentInfoOfBill> GetAttachmentInfo(string billNo);
        Quabevo.Data.Entity.PurchaseRequisitionBillInfo GetPurchaseRequisitionBillInfo(long id);
        Quabevo.Data.Entity.PurchaseRequisitionBillInfo GetPurchaseRequisitionBillInfo(string billNo);
        /// <summary>
        /// This overload and Save(PurchaseRequisitionBillInfo) differ only in argument type, so the
        /// argument passed picks which one runs.
        /// </summary>
        void Save(List<PurchaseRequisitionBillInfo> billInfos);

        int GetNotOrdersCount();

        bool HasRelevantBill(string billNo);
        long GetMaxCount();
        void Save(PurchaseRequisitionBillInfo billIndfo);
    }
}
