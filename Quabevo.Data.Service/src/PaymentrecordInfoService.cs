/*
 * Manages payment records and their three child collections (attachments, payment lines and
 * invoices), all linked to the parent through its BillNo. It builds on four injected repositories
 * and a supplier service. Most query methods pass straight through to a repository. All writes go
 * through Save, which chooses insert, modify or delete from the item's Id and IsDeleted flag. Each
 * write wraps the parent and child repository calls in a UnitOfWork and calls Complete last.
 * Methods that assemble a full record load children by BillNo and the supplier by FK_SUPPLIER_NO,
 * so both keys must already be set.
 */
namespace Quabevo.Data.Service
{
    using Quabevo.Core.Common.Helpers;
    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Core.DapperWrapper;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.ViewModelComponent.Special;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Repository.Interface;
    using Quabevo.Data.Service.Interface;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class PaymentrecordInfoService : IPaymentrecordInfoService, ICommonHandler<PaymentrecordInfo>
    {
        public IAttachmentInfoOfBILLRepository attachmentInfoOfBillRepository;
        public IInvoiceOfPaymentRepository invoiceOfPaymentRepository;
        public IPaymentrecordInfoRepository paymentrecordInfoRepository;
        public IRecordInfoOfPaymentRepository recordInfoOfPaymentRepository;
        public ISupplierInfoService supplierInfoService;

        /// <summary>
        /// Only stores the collaborators and checks none of them, so a null argument surfaces only
        /// when a method first uses that collaborator.
        /// </summary>
        public PaymentrecordInfoService(IPaymentrecordInfoRepository _paymentrecordInfoRepository,
            IRecordInfoOfPaymentRepository _recordInfoOfPaymentRepository,
            IAttachmentInfoOfBILLRepository _attachmentInfoOfBILLRepository,
            IInvoiceOfPaymentRepository _invoiceOfPaymentRepository,
            ISupplierInfoService _supplierInfoService)
        {
            this.paymentrecordInfoRepository = _paymentrecordInfoRepository;
            this.recordInfoOfPaymentRepository = _recordInfoOfPaymentRepository;
            this.attachmentInfoOfBillRepository = _attachmentInfoOfBILLRepository;
            this.invoiceOfPaymentRepository = _invoiceOfPaymentRepository;
            this.supplierInfoService = _supplierInfoService;
        }

        public IList<AttachmentInfoOfBill> GetAttachmentInfoByBillNo(string BillNo)
        {
            return this.attachmentInfoOfBillRepository.GetAttachmentInfo(BillNo);
        }

        public IList<RecordInfoOfPayment> GetRecordInfoOfPayments()
        {
            return this.recordInfoOfPaymentRepository.GetRecordInfoOfPayments();
        }

        public List<RecordInfoOfPayment> GetRecordInfoOfPaymentsByBillNo(string billNo)
        {
            // ToList turns the repository result into a List, so callers get an indexable
            // collection they can change.
            return this.recordInfoOfPaymentRepository.GetRecordInfoOfPaymentsByBillNo(billNo).ToList<RecordInfoOfPayment>();
        }

        public List<InvoiceInfoOfPayment> GetInvoiceInfoOfPaymentByBillNo(string billNo)
        {
            return this.invoiceOfPaymentRepository.GetInvoiceInfoOfPaymentsByBillNo(billNo).ToList<InvoiceInfoOfPayment>();
        }

        public IList<InvoiceInfoOfPayment> GetInvoiceInfoOfPayments()
        {
            return this.invoiceOfPaymentRepository.GetInvoiceInfoOfPayments().ToList<InvoiceInfoOfPayment>();
        }

        public virtual IEnumerable<PaymentrecordInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 0, bool isForRowCount = true)
        {
            // A page size of zero means "use the configured first-load count". For example,
            // GetViewList(true, 3, 0) asks the repository for page 3 with InvoiceFirstLoadCount
            // rows, while GetViewList(true, 3, 20) asks for 20 rows.
            int num = (resultsPerPage == 0) ? AppSetting.LoadData().InvoiceFirstLoadCount : resultsPerPage;
            if (ispage)
            {
                return this.paymentrecordInfoRepository.GetViewList(true, page, num);
            }
            // The non-paged branch always passes page 0, whatever page the caller gave, but it
            // still passes the row count.
            return this.paymentrecordInfoRepository.GetViewList(false, 0, num);
        }

        public void Save(PaymentrecordInfo item)
        {
            // A null item is ignored silently rather than raising an error.
            if (item != null)
            {
                // The literal "无" is stored as an empty string, and any other PaymentType is kept
                // as given. This runs before dispatch, so it applies to inserts, updates and
                // deletes alike.
                item.PaymentType = (item.PaymentType == "无") ? "" : item.PaymentType;
                // Id decides the path. Id 0 or negative goes to insert. Id 5 with IsDeleted true
                // goes to delete. Id 5 with IsDeleted false goes to modify.
                if (item.Id > 0L)
                {
                    if (item.IsDeleted)
                    {
                        this.DeletePaymentPaymentrecord(item);
                    }
                    else
                    {
                        this.ModifyPaymentPaymentrecord(item);
                    }
                }
                else
                {
                    this.InsertPaymentPaymentrecord(item);
                }
            }
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return this.paymentrecordInfoRepository.GetRowCount(IsincludeDeleted);
        }

        public long GetMaxCount()
        {
            return this.paymentrecordInfoRepository.GetMaxCount();
        }

        public PaymentrecordInfo GetMirror(PaymentrecordInfo item, bool IsRelatedDataInclude = false)
        {
            // Loads a fresh copy by item.Id alone; no other field of item is read. With the flag
            // unset, only the parent row comes back, without children or supplier.
            PaymentrecordInfo mirror = this.paymentrecordInfoRepository.GetMirror(item.Id);
            if (IsRelatedDataInclude)
            {
                // Related data is keyed by the reloaded record's stored BillNo and FK_SUPPLIER_NO,
                // not by values in the item passed in.
                mirror.AttachmentInfos = this.GetAttachmentInfoByBillNo(mirror.BillNo);
                mirror.Records = this.GetRecordInfoOfPaymentsByBillNo(mirror.BillNo);
                mirror.Invoices = this.GetInvoiceInfoOfPaymentByBillNo(mirror.BillNo);
                mirror.SupplierInfo = this.supplierInfoService.GetSupplierBySupplierNo(mirror.FK_SUPPLIER_NO);
            }
            return mirror;
        }

        public PaymentrecordInfo GetRelativeEntity(PaymentrecordInfo Entity)
        {
            // Changes and returns the same instance passed in, using its in-memory BillNo and
            // FK_SUPPLIER_NO, and replaces whatever child lists it already held.
            Entity.AttachmentInfos = this.GetAttachmentInfoByBillNo(Entity.BillNo);
            Entity.Records = this.GetRecordInfoOfPaymentsByBillNo(Entity.BillNo);
            Entity.Invoices = this.GetInvoiceInfoOfPaymentByBillNo(Entity.BillNo);
            Entity.SupplierInfo = this.supplierInfoService.GetSupplierBySupplierNo(Entity.FK_SUPPLIER_NO);
            return Entity;
        }

        public PaymentrecordInfo GetLastestInfo(string SupplierName)
        {
            return this.paymentrecordInfoRepository.GetLastestInfo(SupplierName);
        }

        public IList<RecordInfoOfPayment> CopyOrderRecond(PaymentrecordInfo currentInfo, object sourceInfo)
        {
            return this.paymentrecordInfoRepository.CopyOrderRecond(currentInfo, sourceInfo);
        }

        public IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T: class, IEntity
        {
            return this.paymentrecordInfoRepository.GetListByCondition<T>(columnName, value, isEqual, removeDelete);
        }

        public bool HasAllPayed(string orderBillNo)
        {
            return this.paymentrecordInfoRepository.HasAllPayed(orderBillNo);
        }

        public List<PaymentrecordInfo> GetPaymentInfoByInvoice(string InvoiceNo)
        {
            return this.paymentrecordInfoRepository.GetPaymentInfoByInvoice(InvoiceNo);
        }

        public bool HasInvoice(string InvoiceNo)
        {
            return this.paymentrecordInfoRepository.HasInvoice(InvoiceNo);
        }

        public void DeleteInvoiceByInvoiceNo(string invoiceNo)
        {
            this.paymentrecordInfoRepository.DeleteInvoiceByInvoiceNo(invoiceNo);
        }

        public string PaymentrecordAmount(bool hasDemoDate)
        {
            return this.paymentrecordInfoRepository.PaymentrecordAmount(hasDemoDate);
        }

        #region Paymentrecord单据增删改
        /// <summary>
        /// Runs in one transactional unit of work. All rows of the record are written inside it
        /// and Complete is called only after the last child, so a failure writes none of them.
        /// </summary>
        public void InsertPaymentPaymentrecord(PaymentrecordInfo BillInfo)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                this.InsertData(BillInfo);
                unitOfWork.Complete();
            }
        }

        private void InsertData(PaymentrecordInfo BillInfo)
        {
            // AddedTime and UpdatedTime come from two separate DateTime.Now reads, so they can
            // differ by a small amount.
            BillInfo.AddedTime = DateTime.Now;
            BillInfo.UpdatedTime = DateTime.Now;
            // SupplierInfo must be non-null. Otherwise this line throws before anything is
            // written, and the caller never reaches Complete.
            BillInfo.FK_SUPPLIER_NO = BillInfo.SupplierInfo.SupplierNo;
            // The parent is written before the children so that each child can be stamped with the
            // parent's BillNo first. Children go in this order: attachments, then payment lines,
            // then invoices.
            this.paymentrecordInfoRepository.InsertPaymentrecord(BillInfo);
            // A null collection is skipped and an empty one inserts nothing, so a record can be
            // saved with any mix of children.
            if (BillInfo.AttachmentInfos != null)
            {
                foreach (var attachmentInfo in BillInfo.AttachmentInfos)
                {
                   attachmentInfo.FK_BILL_NO = BillInfo.BillNo;
                   this.attachmentInfoOfBillRepository.InsertAttachmentInfo(attachmentInfo);              
                }
            }

            if (BillInfo.Records != null)
            {
                foreach (var record in BillInfo.Records)
                {
                    record.FK_BILL_NO = BillInfo.BillNo;
                    this.recordInfoOfPaymentRepository.InsertRecordInfoOfPayment(record);
                }
            }

            if (BillInfo.Invoices != null)
            {
                foreach (var invoice in BillInfo.Invoices)
                {
                    invoice.FK_BILL_NO = BillInfo.BillNo;
                    this.invoiceOfPaymentRepository.InsertInvoiceInfoOfPayment(invoice);
                }
            }
           
        }

        public void ModifyPaymentPaymentrecord(PaymentrecordInfo BillInfo)
        {
            // The stored children are snapshotted before the unit of work opens, so these three
            // reads run outside it.
            var oldAttachmentInfos = this.attachmentInfoOfBillRepository.GetAttachmentInfo(BillInfo.BillNo).ToList<AttachmentInfoOfBill>();
            var oldRecordInfoOfPayments = this.recordInfoOfPaymentRepository.GetRecordInfoOfPaymentsByBillNo(BillInfo.BillNo).ToList<RecordInfoOfPayment>();
            var oldInvoiceInfoOfPayments = this.invoiceOfPaymentRepository.GetInvoiceInfoOfPaymentsByBillNo(BillInfo.BillNo).ToList<InvoiceInfoOfPayment>();
            using (var unitOfWork = new UnitOfWork())
            {
                BillInfo.UpdatedTime = DateTime.Now;
                BillInfo.FK_SUPPLIER_NO = BillInfo.SupplierInfo.SupplierNo;
                this.paymentrecordInfoRepository.UpdatePaymentRecord(BillInfo);
                // Each child collection is replaced wholesale. A null collection leaves its stored
                // rows untouched. An empty collection deletes all stored rows and inserts none.
                // For example, three stored attachments and a new list of one end as one
                // attachment.
                if (BillInfo.AttachmentInfos != null)
                {
                    foreach (var deleteattach in oldAttachmentInfos)
                    {
                        this.attachmentInfoOfBillRepository.DeleteAttachmentInfo(deleteattach);
                    }

                    foreach (var attach in BillInfo.AttachmentInfos)                   
                    {
                         // FK_BILL_NO is reassigned here, so incoming children need not carry it.
                         // Every inserted row follows the parent's current BillNo.
                         attach.FK_BILL_NO = BillInfo.BillNo;
                         this.attachmentInfoOfBillRepository.InsertAttachmentInfo(attach);                             
                        }
                        
                    
                }

                if (BillInfo.Records != null)
                {
                    foreach (var deleteRecords in oldRecordInfoOfPayments)
                    {
                        this.recordInfoOfPaymentRepository.DeleteRecordInfoOfPayment(deleteRecords);
                    }

                    foreach (var record in BillInfo.Records)
                    {
                        record.FK_BILL_NO = BillInfo.BillNo;
                        this.recordInfoOfPaymentRepository.InsertRecordInfoOfPayment(record);
                    }
                }

                if (BillInfo.Invoices != null)
                {
                    foreach (var deleteinvoices in oldInvoiceInfoOfPayments)
                    {
                        this.invoiceOfPaymentRepository.DeleteInvoiceInfoOfPayment(deleteinvoices);
                    }

                    foreach (var invoice in BillInfo.Invoices)
                    {
                        invoice.FK_BILL_NO = BillInfo.BillNo;
                        this.invoiceOfPaymentRepository.InsertInvoiceInfoOfPayment(invoice);
                    }
                }
                // Complete is reached only if every delete and insert above returned without
                // throwing.
                unitOfWork.Complete();
            }
        }

        public void DeletePaymentPaymentrecord(PaymentrecordInfo BillInfo)
        {
            using (var unitOfWork = new UnitOfWork())
            {
                // Only the children listed on the object passed in are deleted; the store is not
                // queried. A null collection leaves that kind of stored row in place, so callers
                // should load related data first, for example with GetMirror(item, true).
                this.paymentrecordInfoRepository.DeletePaymentRecord(BillInfo);
                if (BillInfo.AttachmentInfos != null)
                {
                    BillInfo.AttachmentInfos.Foreach(deleteattach => this.attachmentInfoOfBillRepository.DeleteAttachmentInfo(deleteattach));
                }

                if (BillInfo.Records != null)
                {
                    BillInfo.Records.Foreach(deleteRecords => this.recordInfoOfPaymentRepository.DeleteRecordInfoOfPayment(deleteRecords));
                }

                if (BillInfo.Invoices != null)
                {
                    BillInfo.Invoices.Foreach(deleteinvoices => this.invoiceOfPaymentRepository.DeleteInvoiceInfoOfPayment(deleteinvoices));
                }
                unitOfWork.Complete();
            }
            // The attachment folder is cleared after the using block ends, so the files are
            // removed only after Complete has run. If an earlier exception escapes, the folder is
            // left alone. The folder path is the configured attachment root joined with the
            // record's BillNo.
            string path = UrlHelper.GetAttachmentPath();
            path = System.IO.Path.Combine(path, BillInfo.BillNo);
            FileHelper.ClearDir(path);
        }
        #endregion
    }
}
