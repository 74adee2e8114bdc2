/*
 * Declares the repository contracts for purchasing bills (inquiries, quotes, purchase
 * requisitions, contracts, receiving and returned bills), for the product, supplier and attachment
 * rows that hang off them, and for supplier groups and unit cost history. The header-bill
 * contracts extend IRespository. Most child-row contracts fetch their rows by the parent's bill
 * number string, so a caller loads a header bill first and then its lines by that number. The
 * exceptions are IAttachmentInfoOfProdRepository and IPhotoInfoOfProdRepository, which also look
 * up by an int Id, and IAttachmentInfoOfSupplierRepository, which looks up by a long relation id.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// Product attachments are looked up by an int Id; the method returns a list, so one Id can
    /// yield several attachments.
    /// </summary>
    public interface IAttachmentInfoOfProdRepository
    {
        void InsertAttachmentInfo(AttachmentInfoOfProd Attachment);
        void UpdateAttachmentInfo(AttachmentInfoOfProd Attachment);
        IList<AttachmentInfoOfProd> GetAttachmentInfo(int Id);
        void DeleteAttachmentInfo(AttachmentInfoOfProd Attachment);
    }

    /// <summary>
    /// Supplier attachments are grouped under a long relation id rather than a bill number, and
    /// this contract has no update method.
    /// </summary>
    public interface IAttachmentInfoOfSupplierRepository
    {
        IList<AttachmentInfoOfSupplier> GetAttachmentInfos(long RELATION_ID);
        void InsertAttachmentInfo(AttachmentInfoOfSupplier item);
        void DeleteAttachmentInfo(AttachmentInfoOfSupplier item);
    }

    /// <summary>
    /// GetContracts returns every contract, while GetContractsByPage takes a page number and a page
    /// size.
    /// </summary>
    public interface IContractRepository : IRespository
    {
        ContractInfo GetLatestContract(string SupplierName);
        bool CheckIsSameCustomNoInNormal(ContractInfo _currentInfo);
        long GetMaxCount();
        List<ContractInfo> GetContracts();
        List<ContractInfo> GetContractsByPage(int page, int resultsPerPage);
        object InsertContract(ContractInfo item);
        void DeleteContract(ContractInfo item);
        void UpdateContract(ContractInfo item);
        ContractInfo GetContractByBillNo(string BillNo);
        long GetValidContractsCount();
    }

    /// <summary>
    /// GetInquireBillInfo can be called with a long id or a string bill number, and GetMaxCount
    /// returns a nullable long.
    /// </summary>
    public interface IInquireRepository : IRespository
    {
        IEnumerable<InquireBillInfo> GetList();
        IEnumerable<InquireBillInfo> GetViewList();
        IEnumerable<InquireBillInfo> GetViewList(int page, int resultsPerPage);
        object InsertInquireBillInfo(InquireBillInfo billInfo);
        void UpdateInquireBillInfo(InquireBillInfo billInfo);
        void DeleteInquireBillInfo(InquireBillInfo billInfo);
        InquireBillInfo GetInquireBillInfo(long id);
        InquireBillInfo GetInquireBillInfo(string billNo);
        long? GetMaxCount();
        long GetNoQuoteCount();
        void RefreshQuoteCount(InquireBillInfo billInfo);

        IEnumerable<InquireBillInfo> GetQuabevoNeedDelList(long quabevoUserId);
    }

    /// <summary>
    /// Uses the same attachment-named insert, update, delete and get-by-Id methods as the product
    /// attachment contract, but works on PhotoInfoOfProd. GetPhotoInfos adds a lookup by product
    /// number string.
    /// </summary>
    public interface IPhotoInfoOfProdRepository
    {
        void InsertAttachmentInfo(PhotoInfoOfProd Attachment);
        void UpdateAttachmentInfo(PhotoInfoOfProd Attachment);
        IList<PhotoInfoOfProd> GetAttachmentInfo(int Id);
        IList<PhotoInfoOfProd> GetPhotoInfos(string proNo);
        void DeleteAttachmentInfo(PhotoInfoOfProd Attachment);
    }

    public interface IProdInfoOfContractRepository
    {
        List<ProdInfoOfContract> GetProdInfoOfContract(string BillNo);
        object InsertProdInfoOfContract(ProdInfoOfContract item);
        void DeleteProdInfoOfContract(ProdInfoOfContract item);
    }

    public interface IProdInfoOfInquireRepository
    {
        List<ProdInfoOfInquire> GetProdInfoOfBills(string billNo);
        void DeleteProdInfoOfBill(ProdInfoOfInquire item);
        void InsertProdInfoOfBill(ProdInfoOfInquire item);
        IEnumerable<ProdInfoOfInquire> GetSimpleList();
    }

    public interface IProdInfoOfPurchaseRequisitionRepository
    {
        List<ProdInfoOfPurchaseRequisition> GetProdInfoOfBills(string billNo);
        void DeleteProdInfoOfBill(ProdInfoOfPurchaseRequisition item);
        void InsertProdInfoOfBill(ProdInfoOfPurchaseRequisition item);
        IEnumerable<ProdInfoOfPurchaseRequisition> GetSimpleList();
    }

    public interface IProdInfoOfQuoteRepository
    {
        List<ProdInfoOfQuote> GetProdInfoOfBills(string billNo);
        void DeleteProdInfoOfBill(ProdInfoOfQuote item);
        void InsertProdInfoOfBill(ProdInfoOfQuote item);
        IEnumerable<ProdInfoOfQuote> GetSimpleList();
    }

    /// <summary>
    /// Its entity type lives in the Entity.Returned namespace, so it is written with that qualifier
    /// here.
    /// </summary>
    public interface  IProdInfoOfReturnedRepository
    {
        List<Entity.Returned.ProdInfoOfReturnedBillInfo> GetProdInfoOfReturnedBills(string billNo);
        void DeleteprodInfoOfReturned(Entity.Returned.ProdInfoOfReturnedBillInfo item);
        void InsertProdInfoOfReturned(Entity.Returned.ProdInfoOfReturnedBillInfo item);
        void UpdateProdInfoOfReturned(Entity.Returned.ProdInfoOfReturnedBillInfo item);
    }

    /// <summary>
    /// GetOrderedBillNos returns a dictionary that maps a string key to a list of bill numbers,
    /// while IQuoteRepository's method of the same name returns a flat sequence.
    /// </summary>
    public interface IPurchaseRequisitionRepository : IRespository
    {
        IEnumerable<PurchaseRequisitionBillInfo> GetList();
        object InsertPurchaseRequisitionBillInfo(PurchaseRequisitionBillInfo billInfo);
        void UpdatePurchaseRequisitionBillInfo(PurchaseRequisitionBillInfo billInfo);
        void DeletePurchaseRequisitionBillInfo(PurchaseRequisitionBillInfo billInfo);
        PurchaseRequisitionBillInfo GetPurchaseRequisitionBillInfo(long id);
        PurchaseRequisitionBillInfo GetPurchaseRequisitionBillInfo(string billNo);
        /// <summary>
        /// A caller that passes no arguments gets page -1 and resultsPerPage 0 as its defaults.
        /// </summary>
        IEnumerable<PurchaseRequisitionBillInfo> GetViewList(int page = -1, int resultsPerPage = 0);
        long? GetMaxCount();
        long GetBillInfoOfOrdersCount();
        string GetOrderStatus(string billNo);
        Dictionary<string, List<string>> GetOrderedBillNos();
        int GetNotOrdersCount();
        bool HasRelevantBill(string billNo);
    }

    public interface IQuoteRepository : IRespository
    {
        IEnumerable<QuoteBillInfo> GetList();
        IEnumerable<QuoteBillInfo> GetViewList();
        IEnumerable<QuoteBillInfo> GetViewList(int page, int resultsPerPage);
        QuoteBillInfo GetQuoteBillInfo(long id);
        QuoteBillInfo GetQuoteBillInfo(string billNo);
        object InsertQuoteBillInfo(QuoteBillInfo billInfo);
        void UpdateQuoteBillInfo(QuoteBillInfo billInfo);
        void DeleteQuoteBillInfo(QuoteBillInfo billInfo);
        long GetQuoteMaxIndexNo(string inquireBillInfoNo);
        long NoReadQuoteCount();
        List<QuoteBillInfo> NoReadQuoteInfos();
        List<QuoteBillInfo> GetCompareQuotesByInquireBillNo(string inquireBillNo); 
        long OrderedQuoteCount();
        IEnumerable<string> GetOrderedBillNos();
        string GetOrderedStatus(string billNo);
    }

    /// <summary>
    /// ReceiverBillInfoRepository implements this contract.
    /// </summary>
    public interface IReceiverBillInfoRepository : IRespository
    {
        /// <summary>
        /// In ReceiverBillInfoRepository, ispage false returns every undeleted bill, and page and
        /// resultsPerPage are then ignored. With ispage true, page is zero-based and the row offset
        /// is page * resultsPerPage, so page 2 with the default 1000 skips 2000 bills.
        /// </summary>
        IEnumerable<ReceiverBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        object InsertReceiverBillInfo(ReceiverBillInfo receiverBillInfo);
        void UpdateReceiverBillInfo(ReceiverBillInfo receiverBillInfo);
        void DeleteReceiverBillInfo(ReceiverBillInfo receiverBillInfo);
        List<LightBillInfo> GetLightBillInfo(string billNo);
        /// <summary>
        /// The implementation passes today's date as curDate to SQL built by
        /// SQLBuilder.GetMaxCountSQL for BILL_RECEIVER.BILLNO.
        /// </summary>
        long? GetMaxCount();

        /// <summary>
        /// Passing true includes demo bills in the total. Passing false counts only bills whose
        /// IsDemo is unset or 0. The sum comes back as a string.
        /// </summary>
        string ReceiverAmount(bool hasDemoDate);

        /// <summary>
        /// Live bills that are not demo data.
        /// </summary>
        int GetRowUserDataCount();
    }

    /// <summary>
    /// Has the same view-list, light-bill, max-count and user-data-count shape as
    /// IReceiverBillInfoRepository, but works on returned bills.
    /// </summary>
    public interface IReturnedBillInfoRepository : IRespository
    {
        IEnumerable<Entity.Returned.ReturnedBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        List<LightBillInfo> GetLightBillInfo(string billNo);
        long? GetMaxCount();
        object InsertReturnedBillInfo(Entity.Returned.ReturnedBillInfo returnedBillInfo);
        void UpdateReturnedBillInfo(Entity.Returned.ReturnedBillInfo returnedBillInfo);
        void DeleteReturnedBillInfo(Entity.Returned.ReturnedBillInfo returnedBillInfo);

        /// <summary>
        /// Live bills that are not demo data.
        /// </summary>
        int GetRowUserDataCount();
    }


    /// <summary>
    /// The single-row getter takes a long ID and returns one SubProdInfoOfPurchaseOrder rather than
    /// a list.
    /// </summary>
    public interface ISubProdInfoOfPurchaseOrderRepository
    {
        void InsertSubProdInfoOfPurchaseOrder(SubProdInfoOfPurchaseOrder SubProdInfobill);
        void UpdateSubProdInfoOfPurchaseOrder(SubProdInfoOfPurchaseOrder SubProdInfobill);
        void DeleteSubProdInfoOfPurchaseOrder(SubProdInfoOfPurchaseOrder SubProdInfobill);
        SubProdInfoOfPurchaseOrder GetsubProdInfoOfPurchaseOrder(long ID);
    }

    /// <summary>
    /// Groups can be fetched by name or by code. AddSupplierGroupInfos returns an object, as the
    /// header-bill inserts do.
    /// </summary>
    public interface ISupplierGroupInfoRepository
    {
        IEnumerable<SupplierGroupInfo> GetSupplierGroupInfos();
        SupplierGroupInfo GetSupplierGroupInfosByName(string GroupName);
        SupplierGroupInfo GetSupplierGroupInfoByCode(string GroupCode);
        object AddSupplierGroupInfos(SupplierGroupInfo SupplierGroup);
        void UpdateSupplierGroupInfos(SupplierGroupInfo SupplierGroup);
        void DeleteSupplierGroupInfos(SupplierGroupInfo SupplierGroup);
        string GenerateGroupCode(string format);
    }

    public interface ISupplierInfoOfInquireRepository
    {
        List<SupplierInfoOfInquire> GetSupplierInfoOfBills(string billNo);
        void DeleteSupplierInfoOfBill(SupplierInfoOfInquire item);
        void InsertSupplierInfoOfBill(SupplierInfoOfInquire item);
    }

    /// <summary>
    /// UnitCostHistoryRepository implements this contract.
    /// </summary>
    public interface IUnitCostHistoryRepository
    {
        /// <summary>
        /// The implementation matches the product number and only the day part of UnitCostDate, and
        /// returns the first match or null.
        /// </summary>
        UnitCostHistory GetUnitCostHistoryproNo(string proNo, System.DateTime UnitCostDate);
        void InsertUnitCostHistory(UnitCostHistory UnitCost);
        void UpdateUnitCostHistory(UnitCostHistory UnitCost);
    }
}
