/*
 * Coordinates invoice bills with their attachments, invoice records, payment records and supplier
 * by delegating to injected repositories and the supplier service. Save sends a bill to Insert,
 * Modify or Delete depending on its Id and IsDeleted flag, and each of these groups its repository
 * writes in a UnitOfWork that is completed only after every write has run. Child rows are tied to
 * their bill by copying the bill's BillNo into their FK_BILL_NO before insertion. The read methods
 * mostly pass straight through. GetMirror, GetRelativeEntity and GetInvoiceInfoByBillNo load the
 * bill first and then attach its related collections, looked up by bill number.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;
using System.IO;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.ViewModelComponent.Special;

namespace Quabevo.Data.Service
{
    public class InvoiceService : IInvoiceService
    {
        public IAttachmentInfoOfBILLRepository AttachmentInfoOfBILLRepository;

        public IBillRecordInfoOfInvoiceRepository BillRecordInfoOfInvoiceRepository;

        public IInvoiceBillInfoRepository InvoiceBillInfoRepository;

        public IPaymentrecordInfoRepository PaymentrecordInfoRepository;

        public ISupplierInfoService supplierInfoService;
        /// <summary>
        /// Stores the injected dependencies. The fields are public and not readonly, so other code
        /// can replace them after construction.
        /// </summary>
        public InvoiceService(IAttachmentInfoOfBILLRepository _attachmentInfoOfBILLRepository, IBillRecordInfoOfInvoiceRepository _billRecordInfoOfInvoiceRepository, IInvoiceBillInfoRepository _invoiceBillInfoRepository, IPaymentrecordInfoRepository _paymentrecordInfoRepository, ISupplierInfoService _supplierInfoService)
        {
            AttachmentInfoOfBILLRepository = _attachmentInfoOfBILLRepository;
            BillRecordInfoOfInvoiceRepository = _billRecordInfoOfInvoiceRepository;
            InvoiceBillInfoRepository = _invoiceBillInfoRepository;
            PaymentrecordInfoRepository = _paymentrecordInfoRepository;
            supplierInfoService = _supplierInfoService;
        }
        /// <summary>
        /// 获取所有发票记录信息集合
        /// </summary>
        public IList<BillRecordInfoOfInvoice> GetBillRecordInfoOfInvoices()
        {
            return BillRecordInfoOfInvoiceRepository.GetBillRecordInfoOfInvoices();
        }
        /// <summary>
        /// 获取指定发票账单下所有发票记录明细信息,根据发票账单编号。
        /// </summary>
        public IList<BillRecordInfoOfInvoice> GetBillRecordInfoOfInvoicesByBillNo(string BillNo)
        {
            return BillRecordInfoOfInvoiceRepository.GetBillRecordInfoOfInvoicesByBillNo(BillNo);
        }
        /// <summary>
        /// 获取指定发票账单下所有附件明细信息,根据发票账单编号。
        /// </summary>
        public IList<AttachmentInfoOfBill> GetAttachmentInfoByBillNo(string BillNo)
        {
            return AttachmentInfoOfBILLRepository.GetAttachmentInfo(BillNo);
        }

        /// <summary>
        /// Passes both arguments through unchanged. The source is typed as object, so the
        /// repository decides which kinds of source it accepts.
        /// </summary>
        public IList<BillRecordInfoOfInvoice> CopyOrderRecond(InvoiceBillInfo currentInfo, object sourceInfo)
        {
            return BillRecordInfoOfInvoiceRepository.CopyOrderRecond(currentInfo, sourceInfo);
        }
        public BillRecordInfoOfInvoice GetLatestBillRecord(string purchaseOrderBillNo)
        {
            return BillRecordInfoOfInvoiceRepository.GetLatestBillRecord(purchaseOrderBillNo);
        }

        public void Save(InvoiceBillInfo item)
        {
            if (item == null)
            {
                return;
            }

            // The mapping happens before the branch below, so the insert, update and delete paths
            // all see the empty string instead of "无".
            item.InvoiceType = item.InvoiceType == "无" ? "" : item.InvoiceType;//为了兼容SQL Server中的InvoiceTypeView-当选择“无”时，会导致inner 时没有返回值，造成列表中数据丢失
            // An Id above zero marks a stored bill. An Id of zero or less is always inserted, and
            // IsDeleted is ignored on that path.
            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    Delete(item);
                }
                else
                {
                    Modify(item);
                }
            }
            else
            {
                Insert(item);
            }
        }
        #region INSERT

        /// <summary>
        /// Complete is reached only if InsertData returns without throwing, so the bill and its
        /// children are committed together.
        /// </summary>
        void Insert(InvoiceBillInfo item)
        {
            using (var work = new UnitOfWork())
            {
                InsertData(item);   //插入新数据
                work.Complete();
            }
        }
        private void InsertData(InvoiceBillInfo BillInfo)
        {
            //设置发票时间
            BillInfo.AddedTime = System.DateTime.Now;
            // Both timestamps come from separate DateTime.Now calls, so they can differ by a tick.
            BillInfo.UpdatedTime = System.DateTime.Now;
            // SupplierInfo must be set; a null supplier throws here, before anything is written.
            BillInfo.FK_SUPPLIER_NO = BillInfo.SupplierInfo.SupplierNo;
            // The bill is written before its children because each child copies BillInfo.BillNo as
            // its foreign key in the loops below.
            InvoiceBillInfoRepository.Insert(BillInfo);

            // A null collection is skipped and an empty one inserts nothing; either way the bill
            // row alone is saved.
            if (BillInfo.AttachmentInfos != null)
            {
                foreach (AttachmentInfoOfBill attach in BillInfo.AttachmentInfos)
                {
                    attach.FK_BILL_NO = BillInfo.BillNo;
                    AttachmentInfoOfBILLRepository.InsertAttachmentInfo(attach);
                }
            }
            if (BillInfo.BillInfoOfInvoices != null)
            {
                foreach (BillRecordInfoOfInvoice o in BillInfo.BillInfoOfInvoices)
                {
                    o.FK_BILL_NO = BillInfo.BillNo;
                    BillRecordInfoOfInvoiceRepository.InsertRecordInfoOfInvoice(o);
                }
            }
        }
        #endregion

        #region MODIFY
        ///<summary>
        ///状态变更：1.未完成到完成；2.完成到未完成  更新关联业务数据,在更新时,业务数据已经改动，但其中的一些关系并没有移除
        ///方法一:1.更新前记录原有账单ID，更新账单成功后，根据ID将原有数据删除 2.计算出新增数据(新数据中有原数据,无的(即自身要新增的数据)) 3.将新增数据插入到数据集中
        ///方法二:1.获得原有数据集，与新数据集，将原有数据集中每一条数据与新数据集中每一条数据比较，不同的需要插入、修改，最后剩下的需要删除
        ///因方法二比较困难，采用方法一 ==>方法一有问题，发票账单编号如果是根据现有的编号规则，在状态由未完成的变成完成时会因编号一样导致插入失败，所以此方法不行
        ///只能采取方式三:::先删除原有附件及发票记录，再插入新的附件及发票记录
        /// </summary>
        void Modify(InvoiceBillInfo item)     //要更新的记录
        {

            // The stored children are read before the unit of work opens and are keyed by
            // item.BillNo. ToList materialises them, so the later deletes do not change the lists
            // being iterated.
            IList<AttachmentInfoOfBill> oldAttachmentInfos = AttachmentInfoOfBILLRepository.GetAttachmentInfo(item.BillNo).ToList();//有数据      
            IList<BillRecordInfoOfInvoice> oldBillRecordInfos = BillRecordInfoOfInvoiceRepository.GetBillRecordInfoOfInvoicesByBillNo(item.BillNo).ToList();

            using (var work = new UnitOfWork())
            {
                item.UpdatedTime = System.DateTime.Now;
                item.FK_SUPPLIER_NO = item.SupplierInfo.SupplierNo;
                InvoiceBillInfoRepository.Update(item);


                // A null collection leaves the stored attachments untouched. An empty list deletes
                // every old attachment and inserts none. For example, two stored attachments plus
                // one new one results in two deletes followed by one insert.
                if (item.AttachmentInfos != null)//附件
                {
                    foreach (AttachmentInfoOfBill attach in oldAttachmentInfos)
                    {
                        AttachmentInfoOfBILLRepository.DeleteAttachmentInfo(attach);

                    }
                    foreach (AttachmentInfoOfBill attach in item.AttachmentInfos)
                    {
                        attach.FK_BILL_NO = item.BillNo;
                        AttachmentInfoOfBILLRepository.InsertAttachmentInfo(attach);
                    }

                }
                // Invoice records follow the same rule as attachments: null keeps the stored rows,
                // and any list replaces them completely.
                if (item.BillInfoOfInvoices != null)    //发票记录
                {
                    foreach (BillRecordInfoOfInvoice deleteInvoiceInfo in oldBillRecordInfos)
                    {
                        BillRecordInfoOfInvoiceRepository.DeleteRecordInfoOfInvoice(deleteInvoiceInfo);
                    }
                    foreach (BillRecordInfoOfInvoice addInvoiceInfo in item.BillInfoOfInvoices)
                    {
                        addInvoiceInfo.FK_BILL_NO = item.BillNo;
                        BillRecordInfoOfInvoiceRepository.InsertRecordInfoOfInvoice(addInvoiceInfo);
                    }
                }

                work.Complete();
            }

        }
        #endregion

        #region  DELETE


        /// <summary>
        /// Removes the bill, then the payment records that share its bill number, then the children
        /// carried on the passed item. Unlike Modify, the children are not re-read from storage, so
        /// only those present on the item are deleted.
        /// </summary>
        void Delete(InvoiceBillInfo item)
        {
            using (var work = new UnitOfWork())
            {
                InvoiceBillInfoRepository.Delete(item);
                PaymentrecordInfoRepository.DeleteInvoiceByInvoiceNo(item.BillNo);

                if (item.AttachmentInfos != null)
                {
                    item.AttachmentInfos.Foreach(
                        deleteattach =>
                        AttachmentInfoOfBILLRepository.DeleteAttachmentInfo(deleteattach));
                }
                if (item.BillInfoOfInvoices != null)
                {
                    item.BillInfoOfInvoices.Foreach(
                        deleteRecords =>
                        BillRecordInfoOfInvoiceRepository.DeleteRecordInfoOfInvoice(deleteRecords));
                }
                work.Complete();
            }
            // The folder is cleared after the unit of work has finished, so the file cleanup is
            // not part of the database commit. With a BillNo of B1, the folder cleared is B1 under
            // the attachment root path.
            var physicalPath = UrlHelper.GetAttachmentPath();
            physicalPath = Path.Combine(physicalPath, item.BillNo);
            FileHelper.ClearDir(physicalPath);  //清空文件夹
        }
        #endregion

        /// <summary>
        /// 使用Dapper查询发票记录
        /// </summary>
        public IList<InvoiceBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 0, bool isForRowCount = true)
        {
            // A resultsPerPage of 0 falls back to the configured InvoiceFirstLoadCount, while any
            // other value, such as 20, is used as given.
            var pagesize = resultsPerPage == 0 ? AppSetting.LoadData().InvoiceFirstLoadCount : resultsPerPage;//直接从AppSetting中获得默认页面数据量
            if (ispage)
            {
                return InvoiceBillInfoRepository.GetViewList(true, page, pagesize);
            }
            else
            {
                // Without paging, the page index is forced to 0, but the page size is still passed
                // on.
                return InvoiceBillInfoRepository.GetViewList(false, 0, pagesize);
            }
        }

        public bool IsSameNoInNormal(InvoiceBillInfo info)
        {
            return InvoiceBillInfoRepository.IsSameNoInNormal(info);
        }

        public InvoiceBillInfo GetLastestInfo(string SupplierName)
        {
            return InvoiceBillInfoRepository.GetLastestInfo(SupplierName);
        }

        public bool GetInvoiceStatus(string orderBillNo)
        {
            return InvoiceBillInfoRepository.GetInvoiceStatus(orderBillNo);
        }
        #region ICommonHandler<InvoiceBillInfo>成员


        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return InvoiceBillInfoRepository.GetRowCount(IsincludeDeleted);
        }

        /// <summary>
        /// 返回当前表中的最大值
        /// </summary>
        public long GetMaxCount()
        {
            return InvoiceBillInfoRepository.GetMaxCount();
        }

        /// <summary>
        /// Reloads the bill by item.Id. The related data is then looked up with the reloaded BillNo
        /// and FK_SUPPLIER_NO, not with the values on the argument.
        /// </summary>
        public InvoiceBillInfo GetMirror(InvoiceBillInfo item, bool IsRelatedDataInclude = true)
        {
            var result = InvoiceBillInfoRepository.GetMirror(item.Id);
            if (IsRelatedDataInclude)
            {
                result.AttachmentInfos = GetAttachmentInfoByBillNo(result.BillNo);
                result.BillInfoOfInvoices = GetBillRecordInfoOfInvoicesByBillNo(result.BillNo);
                result.SupplierInfo = supplierInfoService.GetSupplierBySupplierNo(result.FK_SUPPLIER_NO);//性能延迟加载 2016/11/15
            }
            return result;
        }

        /// <summary>
        /// Mutates the passed entity in place and returns that same instance, after loading its
        /// attachments, records and supplier.
        /// </summary>
        public InvoiceBillInfo GetRelativeEntity(InvoiceBillInfo Entity)
        {
            Entity.AttachmentInfos = GetAttachmentInfoByBillNo(Entity.BillNo);
            Entity.BillInfoOfInvoices = GetBillRecordInfoOfInvoicesByBillNo(Entity.BillNo);
            Entity.SupplierInfo = supplierInfoService.GetSupplierBySupplierNo(Entity.FK_SUPPLIER_NO);//性能延迟加载 2016/11/15
            return Entity;
        }
        #endregion

        #region Log 
        /// <summary>
        /// Takes the first bill that matches the BillNo condition. Records and attachments are
        /// loaded using the argument's BillNo, and the supplier is not loaded here, unlike in
        /// GetMirror.
        /// </summary>
        public InvoiceBillInfo GetInvoiceInfoByBillNo(string BillNo)
        {
            var result = GetListByCondition("BillNo", BillNo).FirstOrDefault();
            result.BillInfoOfInvoices = GetBillRecordInfoOfInvoicesByBillNo(BillNo);
            result.AttachmentInfos = GetAttachmentInfoByBillNo(BillNo);
            return result;
        }

        #endregion


        /// <summary>
        /// Uses defaults of isEqual false and removeDelete true and returns the repository's
        /// sequence unchanged.
        /// </summary>
        private IEnumerable<InvoiceBillInfo> GetListByCondition(string columnName, object value, bool isEqual = false, bool removeDelete = true)
        {
            return InvoiceBillInfoRepository.GetListByCondition<InvoiceBillInfo>(
                      columnName, value, isEqual, removeDelete);
        }
    }
}
