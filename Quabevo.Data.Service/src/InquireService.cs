/*
 * Loads and saves inquiry bills together with their product lines, attachments and supplier rows,
 * all through injected repositories. Save picks insert, modify or delete from the bill's Id and
 * IsDeleted flag. Insert, modify and delete each run their header and child writes inside one
 * ReadUncommitted UnitOfWork and call Complete last. Modify replaces child rows by deleting the
 * stored ones and then inserting the incoming ones, each stamped with the bill number.
 * GetRelativeEntity is the shared step that fills child collections and linked requisition and
 * quote bills after a header is loaded, and the lookup, mirror and delete paths all call it.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// Keeps no state apart from the four repositories passed to the constructor, so every read
    /// goes back to the store.
    /// </summary>
    public class InquireService : IInquireService, ICommonHandler<InquireBillInfo>
    {
        private IInquireRepository _inquireRepository;
        private IProdInfoOfInquireRepository _prodInfoOfInquireRepository;
        private IAttachmentInfoOfBILLRepository _attachmentInfoOfBILLRepository;
        private ISupplierInfoOfInquireRepository _supplierInfoOfInquireRepository;

        public InquireService(IInquireRepository inquireRepository,
            IProdInfoOfInquireRepository prodInfoOfInquireRepository,
            IAttachmentInfoOfBILLRepository attachmentInfoOfBILLRepository,
            ISupplierInfoOfInquireRepository supplierInfoOfInquireRepository)
        {
            _inquireRepository = inquireRepository;
            _prodInfoOfInquireRepository = prodInfoOfInquireRepository;
            _attachmentInfoOfBILLRepository = attachmentInfoOfBILLRepository;
            _supplierInfoOfInquireRepository = supplierInfoOfInquireRepository;
        }

        public List<InquireBillInfo> GetInquireInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            // The page size always comes from the InquireFirstLoadCount setting, whatever
            // resultsPerPage the caller passes.
            resultsPerPage = AppSetting.LoadData().InquireFirstLoadCount;
            // When ispage is false, the repository gets -1 as the page index instead of page.
            var bills = _inquireRepository.GetViewList(ispage ? page : -1, resultsPerPage).ToList();
            // Every product row is loaded once and matched to bills in memory, so a bill with no
            // product rows gets an empty list. For example, rows with FK_BILL_NO A, A and B give
            // bill A two lines and bill B one.
            var prodInfos = _prodInfoOfInquireRepository.GetSimpleList().ToList();
            foreach (var bill in bills)
            {
                bill.ProdInfos = prodInfos.FindAll(x => x.FK_BILL_NO == bill.BillNo);
            }
            return bills;
        }
        public List<InquireBillInfo> GetInquireMainInfos()
        {
            return _inquireRepository.GetList().ToList();
        }
        public IList<AttachmentInfoOfBill> GetAttachmentInfo(string billNo)
        {
            return _attachmentInfoOfBILLRepository.GetAttachmentInfo(billNo);
        }
        public List<ProdInfoOfInquire> GetProdInfoOfBills(string billNo)
        {
            return _prodInfoOfInquireRepository.GetProdInfoOfBills(billNo);
        }
        public long GetNoQuoteCount()
        {
            return _inquireRepository.GetNoQuoteCount();
        }
        public List<SupplierInfoOfInquire> GetSupplierInfoOfBills(string billNo)
        {
            return _supplierInfoOfInquireRepository.GetSupplierInfoOfBills(billNo);
        }
        /// <summary>
        /// If SupplierInfos is null, nothing changes, while an empty list removes every stored
        /// supplier row for the bill. The stored rows are read before any delete, so the delete
        /// loop works on the old set.
        /// </summary>
        public void ModifySupplierInfoOfInquire(InquireBillInfo billInfo)
        {
            List<SupplierInfoOfInquire> supplierInfoOfInquires = _supplierInfoOfInquireRepository.GetSupplierInfoOfBills(billInfo.BillNo);
            if (billInfo.SupplierInfos != null)
            {
                foreach (SupplierInfoOfInquire item in supplierInfoOfInquires)
                {
                    _supplierInfoOfInquireRepository.DeleteSupplierInfoOfBill(item);
                }
                foreach (SupplierInfoOfInquire item in billInfo.SupplierInfos)
                {
                    item.FK_BILL_NO = billInfo.BillNo;
                    _supplierInfoOfInquireRepository.InsertSupplierInfoOfBill(item);
                }
            }
        }

        /// <summary>
        /// Both overloads load the header by key and then fill its related data through
        /// GetRelativeEntity.
        /// </summary>
        public InquireBillInfo GetInquireBillInfo(long id)
        {
            var t = _inquireRepository.GetInquireBillInfo(id);
            return GetRelativeEntity(t);
        }

        public InquireBillInfo GetInquireBillInfo(string billNo)
        {
            var t = _inquireRepository.GetInquireBillInfo(billNo);
            return GetRelativeEntity(t);
        }

        public void Save(InquireBillInfo billIndfo)
        {
            // The four lines below store the placeholder "无" as an empty string, so that value
            // never reaches the repository.
            if (billIndfo == null) return;
            billIndfo.PaymentMode = billIndfo.PaymentMode == "无" ? "" : billIndfo.PaymentMode;
            billIndfo.DeliveryMode = billIndfo.DeliveryMode == "无" ? "" : billIndfo.DeliveryMode;
            billIndfo.PaymentConvention = billIndfo.PaymentConvention == "无" ? "" : billIndfo.PaymentConvention;
            billIndfo.InvoiceType = billIndfo.InvoiceType == "无" ? "" : billIndfo.InvoiceType;
            // Example: Id 0 goes to InsertBillInfo, Id 5 with IsDeleted true goes to
            // DeleteBillInfo, and Id 5 with IsDeleted false goes to ModifyBillInfo.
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

        public void InsertBillInfo(InquireBillInfo billInfo)
        {
            // Complete is only reached after the header and every child insert have returned, so
            // an exception inside the block skips it.
            using (var unit = new UnitOfWork(Quabevo.Core.DapperWrapper.UnitOfWorkOption.ReadUncommitted))
            {
                billInfo.AddedTime = DateTime.Now;
                billInfo.UpdatedTime = DateTime.Now;
                // The header is written first, and each child then takes its FK_BILL_NO from
                // billInfo.BillNo, so BillNo must already be set by the caller.
                _inquireRepository.InsertInquireBillInfo(billInfo);
                if (billInfo.AttachmentInfos != null)
                {
                    foreach (AttachmentInfoOfBill item in billInfo.AttachmentInfos)
                    {
                        item.FK_BILL_NO = billInfo.BillNo;
                        _attachmentInfoOfBILLRepository.InsertAttachmentInfo(item);
                    }
                }
                if (billInfo.ProdInfos != null)
                {
                    foreach (ProdInfoOfInquire item in billInfo.ProdInfos)
                    {
                        item.FK_BILL_NO = billInfo.BillNo;
                        _prodInfoOfInquireRepository.InsertProdInfoOfBill(item);
                    }
                }
                unit.Complete();
            }
        }
        public void ModifyBillInfo(InquireBillInfo billInfo)
        {
            // The stored attachments and product rows are read before the unit of work opens, and
            // these snapshots are the rows deleted below.
            IList<AttachmentInfoOfBill> attachmentInfoOfBills = _attachmentInfoOfBILLRepository.GetAttachmentInfo(billInfo.BillNo).ToList();
            List<ProdInfoOfInquire> prodInfoOfInquires = _prodInfoOfInquireRepository.GetProdInfoOfBills(billInfo.BillNo);
            using (var unit = new UnitOfWork(Quabevo.Core.DapperWrapper.UnitOfWorkOption.ReadUncommitted))
            {
                billInfo.UpdatedTime = DateTime.Now;
                _inquireRepository.UpdateInquireBillInfo(billInfo);
                // A null collection leaves that kind of child row untouched, while an empty list
                // deletes all of them and inserts none.
                if (billInfo.AttachmentInfos != null)
                {
                    foreach (AttachmentInfoOfBill item in attachmentInfoOfBills)
                    {
                        _attachmentInfoOfBILLRepository.DeleteAttachmentInfo(item);
                    }
                    foreach (AttachmentInfoOfBill item in billInfo.AttachmentInfos)
                    {
                        item.FK_BILL_NO = billInfo.BillNo;
                        _attachmentInfoOfBILLRepository.InsertAttachmentInfo(item);
                    }
                }
                if (billInfo.ProdInfos != null)
                {
                    foreach (ProdInfoOfInquire item in prodInfoOfInquires)
                    {
                        _prodInfoOfInquireRepository.DeleteProdInfoOfBill(item);
                    }
                    foreach (ProdInfoOfInquire item in billInfo.ProdInfos)
                    {
                        item.FK_BILL_NO = billInfo.BillNo;
                        _prodInfoOfInquireRepository.InsertProdInfoOfBill(item);
                    }
                }
                unit.Complete();
            }
        }
        /// <summary>
        /// Writes the header only, outside any unit of work and without stamping UpdatedTime.
        /// </summary>
        public void UpdateMainBillInfo(InquireBillInfo billInfo)
        {
            _inquireRepository.UpdateInquireBillInfo(billInfo);
        }

        public void DeleteBillInfo(InquireBillInfo billInfo)
        {
            // Children are reloaded from the store, so the deletes target stored rows rather than
            // whatever the caller's object held. The header itself is updated here, not removed,
            // and supplier rows are not touched.
            billInfo = GetRelativeEntity(billInfo);
            using (var unit = new UnitOfWork(Quabevo.Core.DapperWrapper.UnitOfWorkOption.ReadUncommitted))
            {
                _inquireRepository.UpdateInquireBillInfo(billInfo);
                if (billInfo.AttachmentInfos != null)
                {
                    foreach (AttachmentInfoOfBill item in billInfo.AttachmentInfos)
                    {
                        _attachmentInfoOfBILLRepository.DeleteAttachmentInfo(item);
                    }
                }
                if (billInfo.ProdInfos != null)
                {
                    foreach (ProdInfoOfInquire item in billInfo.ProdInfos)
                    {
                        _prodInfoOfInquireRepository.DeleteProdInfoOfBill(item);
                    }
                }
                unit.Complete();
            }
            // The bill's attachment folder, named by BillNo under the attachment path, is cleared
            // only after the unit of work completes.
            var tmpPath = UrlHelper.GetAttachmentPath();
            tmpPath = Path.Combine(tmpPath, billInfo.BillNo);
            Quabevo.Core.Common.Helpers.FileHelper.ClearDir(tmpPath);
        }

        public int GetRowCount(bool isincludeDeleted = false)
        {
            return _inquireRepository.GetRowCount(isincludeDeleted);
        }
        public long GetMaxCount()
        {
            // A null maximum from the repository is returned as 0.
            return _inquireRepository.GetMaxCount() ?? 0;
        }

        /// <summary>
        /// Returns a fresh copy from the store rather than the object passed in, found by Id when
        /// it is positive and by BillNo otherwise. If nothing matches, it returns null.
        /// </summary>
        public InquireBillInfo GetMirror(InquireBillInfo billInfo, bool isRelatedDataInclude = true)
        {
            if (billInfo == null)
                return null;

            if (billInfo.Id > 0)
                billInfo = GetListByCondition<InquireBillInfo>("Id", billInfo.Id).FirstOrDefault();
            else
                billInfo = GetListByCondition<InquireBillInfo>("BillNo", billInfo.BillNo).FirstOrDefault();

            if (billInfo == null)
                return null;

            // The quote count is refreshed on the reloaded copy before related data is optionally
            // attached.
            RefreshQuoteCount(billInfo);
            if (isRelatedDataInclude == false)
                return billInfo;

            return GetRelativeEntity(billInfo);
        }

        #region IInquireService Members


        /// <summary>
        /// Overwrites the product, attachment and supplier collections with stored rows, whatever
        /// the caller set. SuperiorInfo is the first purchase requisition whose BillNo equals
        /// FK_PURCHASE_REQUISITION_BILL_NO, and SubordinateInfos are the quote bills whose
        /// FK_INQUIRE_BILL_NO points back to this bill.
        /// </summary>
        public InquireBillInfo GetRelativeEntity(InquireBillInfo billInfo)
        {
            billInfo.ProdInfos = GetProdInfoOfBills(billInfo.BillNo);
            billInfo.AttachmentInfos = GetAttachmentInfo(billInfo.BillNo);
            billInfo.SupplierInfos = GetSupplierInfoOfBills(billInfo.BillNo);
            // SupplierCustomNo is copied only when a SupplierInfo object is present, and it is
            // left as it was otherwise.
            if (billInfo.SupplierInfo != null)
            {
                billInfo.SupplierCustomNo = billInfo.SupplierInfo.SupplierCustomNo;
            }
            billInfo.SuperiorInfo = GetListByCondition<PurchaseRequisitionBillInfo>("BillNo", billInfo.FK_PURCHASE_REQUISITION_BILL_NO).FirstOrDefault();
            billInfo.SubordinateInfos = GetListByCondition<QuoteBillInfo>("FK_INQUIRE_BILL_NO", billInfo.BillNo).ToList();
            return billInfo;
        }

        /// <summary>
        /// A generic lookup for any entity type, served by the inquiry repository. isEqual and
        /// removeDelete are passed through unchanged.
        /// </summary>
        public IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, Quabevo.Core.Common.Helpers.IEntity
        {
            return _inquireRepository.GetListByCondition<T>(columnName, value, isEqual, removeDelete);
        }


        #endregion

        #region 报价统计相关
        public void RefreshQuoteCount(InquireBillInfo billInfo)
        {
            // A null bill is ignored, so callers need not check before refreshing.
            if (billInfo == null)
                return;
            _inquireRepository.RefreshQuoteCount(billInfo);
        }
        #endregion

        public IEnumerable<InquireBillInfo> GetQuabevoNeedDelList(long quabevoUserId)
        {
            return _inquireRepository.GetQuabevoNeedDelList(quabevoUserId);
        }
    }
}
