/*
 * Manages quote bills together with their product lines, attachments, supplier, parent inquiry and
 * downstream purchase orders. Reads mostly pass through to repositories, and GetRelativeEntity
 * fills the related data onto a loaded bill. Save decides between insert, modify and delete from
 * Id and IsDeleted. Each of these writes its rows inside a UnitOfWork and calls Complete only
 * after every write in that block. Deleting also clears the bill's attachment directory on disk
 * once the unit of work has ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;

using Quabevo.Core.ViewModelComponent.Special;
using System.IO;

using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// Holds no state besides the injected repositories and supplier service, so all results come
    /// from the data store at call time.
    /// </summary>
    public class QuoteService
        : IQuoteService, ICommonHandler<QuoteBillInfo>
    {
        private IQuoteRepository _quoteRepository;
        private IProdInfoOfQuoteRepository _prodInfoOfQuoteRepository;
        private IAttachmentInfoOfBILLRepository _attachmentInfoOfBILLRepository;

        private IPurchaseOrderRepository _purchaseOrderRepository;

        /// <summary>
        /// Used only by GetRelativeEntity to resolve a bill's supplier from its supplier number.
        /// </summary>
        private ISupplierInfoService _supplierInfoService;

        public QuoteService(IQuoteRepository quoteRepository, IPurchaseOrderRepository purchaseOrderRepository, IProdInfoOfQuoteRepository prodInfoOfQuoteRepository,
                IAttachmentInfoOfBILLRepository attachmentInfoOfBILLRepository, ISupplierInfoService supplierInfoService)
        {
            _quoteRepository = quoteRepository;
            _prodInfoOfQuoteRepository = prodInfoOfQuoteRepository;
            _attachmentInfoOfBILLRepository = attachmentInfoOfBILLRepository;
            _purchaseOrderRepository = purchaseOrderRepository;
            _supplierInfoService = supplierInfoService;
        }

        

        #region 获取数据
        public IList<AttachmentInfoOfBill> GetAttachmentInfo(string billNo)
        {
            return _attachmentInfoOfBILLRepository.GetAttachmentInfo(billNo);
        }

        public long GetQuoteMaxIndexNo(string inquireBillInfoNo)
        { 
            //取到该询价单的最新版本的报价单，由其得到MaxVersion
            return _quoteRepository.GetQuoteMaxIndexNo(inquireBillInfoNo);
        }

        public List<ProdInfoOfQuote> GetProdInfoOfBills(string billNo){
            return _prodInfoOfQuoteRepository.GetProdInfoOfBills(billNo);
        }

        /// <summary>
        /// The resultsPerPage argument is overwritten by the configured QuoteFirstLoadCount, so the
        /// configured value always sets the page size. When ispage is false, the repository
        /// receives -1 as the page.
        /// </summary>
        public List<QuoteBillInfo> GetQuoteInfos(bool ispage = false, Int32 page = 0, Int32 resultsPerPage = 1000)
        {
            resultsPerPage = AppSetting.LoadData().QuoteFirstLoadCount;
            List<QuoteBillInfo> quoteInfos = _quoteRepository.GetViewList(ispage? page:-1, resultsPerPage).ToList();

            // Loads all product rows in one query and matches them to bills in memory, instead of
            // querying once per bill.
            List<ProdInfoOfQuote> prodInfoOfQuote = _prodInfoOfQuoteRepository.GetSimpleList().ToList();

            List<string> orderedBillNoList = _quoteRepository.GetOrderedBillNos().ToList();

            foreach (QuoteBillInfo bill in quoteInfos)
            {
                // Bills whose number appears among the ordered bill numbers are marked 已订购. All
                // others keep the status the view returned.
                if (orderedBillNoList.Contains(bill.BillNo))
                {
                    bill.Status = "已订购";
                }

                // FindAll returns an empty list when a bill has no product rows, so ProdInfos is
                // never null here.
                bill.ProdInfos = prodInfoOfQuote.FindAll(x => x.FK_BILL_NO == bill.BillNo);
            }

            return quoteInfos;
        }

        public List<QuoteBillInfo> GetQuoteMainInfos()
        { 
            return _quoteRepository.GetList().ToList();
        }

        public long NoReadQuoteCount()
        {
            return _quoteRepository.NoReadQuoteCount();
        }

        public List<QuoteBillInfo> NoReadQuoteInfos(){
            return _quoteRepository.NoReadQuoteInfos();
        }

        public List<QuoteBillInfo> GetCompareQuotesByInquireBillNo(string inquireBillNo)
        {
            // Each returned quote is enriched in place. That costs several extra lookups per
            // quote: products, attachments, supplier, inquiry and orders.
            var restValue = _quoteRepository.GetCompareQuotesByInquireBillNo(inquireBillNo);

            foreach (var v in restValue)
            {
                GetRelativeEntity(v);
            }
            return restValue;
        }

        public long OrderedQuoteCount()
        {
            return _quoteRepository.OrderedQuoteCount();
        }

        /// <summary>
        /// A null bill is ignored without error.
        /// </summary>
        public void Save(QuoteBillInfo billIndfo)
        {
            if (billIndfo == null)
            {
                return;
            }

            // The placeholder 无 is turned into an empty string for these four fields before any
            // write path runs.
            billIndfo.PaymentMode = ((billIndfo.PaymentMode == "无") ? "" : billIndfo.PaymentMode);
            billIndfo.DeliveryMode = ((billIndfo.DeliveryMode == "无") ? "" : billIndfo.DeliveryMode);
            billIndfo.PaymentConvention = ((billIndfo.PaymentConvention == "无") ? "" : billIndfo.PaymentConvention);
            billIndfo.InvoiceType = ((billIndfo.InvoiceType == "无") ? "" : billIndfo.InvoiceType);

            // Id greater than 0 means an existing row. A new bill (Id 0 or less) is inserted even
            // if IsDeleted is set.
            if (billIndfo.Id > 0)
            {
                if (billIndfo.IsDeleted)
                {
                    DeleteBillInfo(billIndfo);
                }
                else
                {
                    ModifyBillInfo(billIndfo);
                }
            }
            else
            {
                InsertBillInfo(billIndfo);
            }
        }

        public void InsertBillInfo(QuoteBillInfo billInfo)
        {
            using (var scope = new UnitOfWork(UnitOfWorkOption.None))
            {
                // Both timestamps come from separate DateTime.Now calls, so they can differ by a
                // few ticks.
                billInfo.AddedTime = DateTime.Now;
                billInfo.UpdatedTime = DateTime.Now;
                _quoteRepository.InsertQuoteBillInfo(billInfo);

                if (billInfo.AttachmentInfos !=null)
                {
                    foreach (var info in billInfo.AttachmentInfos)
                    {
                        // Child rows are linked by BillNo, so BillNo must already be set on the
                        // bill before insert.
                        info.FK_BILL_NO = billInfo.BillNo;
                        _attachmentInfoOfBILLRepository.InsertAttachmentInfo(info);
                    }
                }

                if (billInfo.ProdInfos != null)
                {
                    foreach (var info in billInfo.ProdInfos){
                        info.FK_BILL_NO = billInfo.BillNo;
                         _prodInfoOfQuoteRepository.InsertProdInfoOfBill(info);
                    }
                }
                // Reached only if every insert above succeeded. An exception skips it, and the
                // scope is disposed without being completed.
                scope.Complete();
            }           
        }

        public void ModifyBillInfo(QuoteBillInfo billInfo)
        {
            // Current children are read before the unit of work opens, so they can be deleted
            // inside it.
            IList<AttachmentInfoOfBill> attachmentInfos = _attachmentInfoOfBILLRepository.GetAttachmentInfo(billInfo.BillNo).ToList();
            List<ProdInfoOfQuote> prodInfos = _prodInfoOfQuoteRepository.GetProdInfoOfBills(billInfo.BillNo);

            using (var scope = new UnitOfWork(UnitOfWorkOption.None))
            {
                billInfo.UpdatedTime = DateTime.Now;
                _quoteRepository.UpdateQuoteBillInfo(billInfo);

                // Attachments are replaced wholesale. A null list leaves stored rows untouched,
                // while an empty list deletes them all. For example, 3 stored and 2 incoming gives
                // 3 deletes followed by 2 inserts.
                if (billInfo.AttachmentInfos != null)
                {
                    foreach (var info in attachmentInfos)
                    {
                        _attachmentInfoOfBILLRepository.DeleteAttachmentInfo(info);
                    }

                    foreach (var info in billInfo.AttachmentInfos)
                    {
                        info.FK_BILL_NO = billInfo.BillNo;
                        _attachmentInfoOfBILLRepository.InsertAttachmentInfo(info);
                    }
                }

                // Product lines follow the same rule: null keeps the stored rows, otherwise every
                // stored row is deleted and the incoming ones are inserted.
                if (billInfo.ProdInfos != null)
                {
                    foreach (var info in prodInfos){
                        _prodInfoOfQuoteRepository.DeleteProdInfoOfBill(info);
                    }

                    foreach (var info in billInfo.ProdInfos)
                    {
                        info.FK_BILL_NO = billInfo.BillNo;
                        _prodInfoOfQuoteRepository.InsertProdInfoOfBill(info);
                    }
                }
                scope.Complete();
            }
        }

        /// <summary>
        /// Writes only the header row, without changing UpdatedTime and outside any unit of work.
        /// </summary>
        public void UpdateMainBillInfo(QuoteBillInfo billInfo)
        {
            _quoteRepository.UpdateQuoteBillInfo(billInfo);
        }

        public void DeleteBillInfo(QuoteBillInfo billInfo)
        {
            // Reloads the stored children onto the same object, so the deletes below target what
            // is in the database rather than what the caller sent.
            billInfo = GetRelativeEntity(billInfo);

            using (var scope = new UnitOfWork(UnitOfWorkOption.None))
            {
                // The header row is updated rather than removed, so it persists the caller's field
                // values, such as IsDeleted when reached through Save.
                _quoteRepository.UpdateQuoteBillInfo(billInfo);

                if (billInfo.AttachmentInfos !=null)
                {
                    foreach (var info in billInfo.AttachmentInfos)
                    {
                        _attachmentInfoOfBILLRepository.DeleteAttachmentInfo(info); 
                    }
                }

                if (billInfo.ProdInfos != null)
                {
                    foreach (var info in billInfo.ProdInfos){

                        _prodInfoOfQuoteRepository.DeleteProdInfoOfBill(info);
                    }
                }

                scope.Complete();
            }

            //删除附件
            var attach = UrlHelper.GetAttachmentPath();
            // Attachment files sit in a folder named after BillNo under the attachment root. That
            // folder is cleared only after the unit of work has been disposed.
            attach = Path.Combine(attach,billInfo.BillNo);
            FileHelper.ClearDir(attach);
        }

        public int GetRowCount(bool isincludeDeleted = false)
        {
            return _quoteRepository.GetRowCount(isincludeDeleted);
        }

        /// <summary>
        /// Looks up the header row, then attaches products, attachments, supplier, inquiry and
        /// orders.
        /// </summary>
        public QuoteBillInfo GetQuoteBillInfo(long id)
        {
            var restvalue = _quoteRepository.GetQuoteBillInfo(id);
            return GetRelativeEntity(restvalue);
        }       

        public QuoteBillInfo GetQuoteBillInfo(string billNo)
        {
            var restValue = _quoteRepository.GetQuoteBillInfo(billNo);
            return GetRelativeEntity(restValue);
        }

        /// <summary>
        /// Builds a stub carrying only the Id so that the lookup logic lives in one overload.
        /// </summary>
        public QuoteBillInfo GetMirror(long id, bool isRelatedDataInclude = true)
        {
            QuoteBillInfo billInfo = new QuoteBillInfo();
            billInfo.Id = id;
            return GetMirror(billInfo, isRelatedDataInclude);
        }

        public QuoteBillInfo GetMirror(QuoteBillInfo billInfo, bool isRelatedDataInclude = true)
        {
            if (billInfo == null)
            {
                return null;
            }

            // A positive Id takes priority. Otherwise the lookup uses BillNo, so a stub needs one
            // of the two.
            if (billInfo.Id > 0)
            {
                billInfo = this.GetListByCondition<QuoteBillInfo>("Id", billInfo.Id, false, true).FirstOrDefault();
            }
            else
            {
                billInfo = this.GetListByCondition<QuoteBillInfo>("BillNo", billInfo.BillNo, false, true).FirstOrDefault();
            }

            if (billInfo != null)
            {
                // Status is replaced by the repository's ordered status and does not keep the
                // stored value.
                billInfo.Status = _quoteRepository.GetOrderedStatus(billInfo.BillNo);
                if (!isRelatedDataInclude)
                {
                    return billInfo;
                }
                else
                {
                    return this.GetRelativeEntity(billInfo);
                }
            }

            // Returns null when no row matches the Id or BillNo.
            return null;
        }

        /// <summary>
        /// Mutates and returns the same instance that was passed in, overwriting any related data
        /// it already held.
        /// </summary>
        public QuoteBillInfo GetRelativeEntity(QuoteBillInfo billInfo)
        {            
            billInfo.ProdInfos = GetProdInfoOfBills(billInfo.BillNo);
            billInfo.AttachmentInfos = GetAttachmentInfo(billInfo.BillNo);
            
            billInfo.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(billInfo.FK_SUPPLIER_NO);

            if (billInfo.SupplierInfo !=null){
                // SupplierCustomNo is copied only when a supplier is found. Otherwise it keeps its
                // previous value.
                billInfo.SupplierCustomNo = billInfo.SupplierInfo.SupplierCustomNo;
            }

            // The parent inquiry is found through FK_INQUIRE_BILL_NO and gets its own attachments
            // loaded. If none is found, SuperiorInfo and InquireTitle are left as they were.
            var inquire =this.GetListByCondition<InquireBillInfo>("BillNo", billInfo.FK_INQUIRE_BILL_NO, false, true).FirstOrDefault();
            if (inquire !=null)
            {
                inquire.AttachmentInfos = GetAttachmentInfo(inquire.BillNo);

                billInfo.SuperiorInfo = inquire;
                billInfo.InquireTitle = inquire.BillTitle;            
            }

            // Child purchase orders are those whose FK_QUOTE_BILL_NO equals this quote's BillNo.
            billInfo.SubordinateInfos = this.GetListByCondition<PurchaseOrderBillInfo>("FK_QUOTE_BILL_NO", billInfo.BillNo, false, true).ToList();

            return billInfo;
        }

        ///<summary>
        /// Method to 特定条件的获取集合 by generic type
        /// </summary>
        /// <typeparam name="T">Entity 类型</typeparam>
        /// <param name="columnName">要检查列名</param>
        /// <param name="value">要匹配的值</param>
        /// <param name="isEqual">是否相等，默认为false</param>
        /// <param name="removeDelete">是否要去除已删除的，默认为true</param>
        /// <returns>查询结果集</returns>
        public IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true)
      where T : class,IEntity
        {
            // Delegates to the quote repository for every entity type, including inquiry and
            // purchase-order lookups.
            return _quoteRepository.GetListByCondition<T>(columnName, value, isEqual, removeDelete);
        }
        #endregion
   }
}
