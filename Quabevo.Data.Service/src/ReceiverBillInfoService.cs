/*
 * Reads and writes receiver bills together with their product rows and attachment records, using
 * three repositories and the supplier service. Save is the only public write path for a whole
 * bill. It routes the bill by Id and IsDeleted to a private insert, update or soft delete, and
 * each runs its repository calls inside one UnitOfWork. GetMirror reloads a bill by BillNo, then
 * GetRelativeEntity fills in the supplier, products, attachments and the linked purchase order,
 * returned and warehouse-entry bills. Child rows are tied to their bill only through FK_BILL_NO,
 * which is copied from the bill's BillNo on every save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Quabevo.Core.AOP;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Repository.Interface.Receiver;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    [AOPClass]
    public class ReceiverBillInfoService : IReceiverBillInfoService, ICommonHandler<ReceiverBillInfo>
    {
        private IReceiverBillInfoRepository _billInfoRepository;
        private IProdInfoOfReceiverRepository _prodInfoOfRepository;
        private ISupplierInfoService _supplierInfoService;
        public IAttachmentInfoOfBILLRepository _attachmentInfoOfBILLRepository;

        /// <summary>
        /// The attachment repository is the same interface type the returned-bill service uses, and
        /// records are told apart only by FK_BILL_NO.
        /// </summary>
        public ReceiverBillInfoService(IReceiverBillInfoRepository billInfoRepository, IProdInfoOfReceiverRepository prodInfoOfReceiverRepository, ISupplierInfoService supplierInfoService ,IAttachmentInfoOfBILLRepository attachmentInfoOfBillRepository)
        {
            _billInfoRepository = billInfoRepository;
            _prodInfoOfRepository = prodInfoOfReceiverRepository;
            _supplierInfoService = supplierInfoService;
            _attachmentInfoOfBILLRepository = attachmentInfoOfBillRepository;
        }

        public virtual IEnumerable<ReceiverBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            // When paging, the caller's resultsPerPage is discarded for ReceiverFirstLoadCount
            // from the loaded AppSetting, e.g. GetViewList(true, 2, 50) with a setting of 200 asks
            // for page 2 of 200 rows. Without paging, page and resultsPerPage are ignored and
            // fixed 0 and 1000 are passed.
            if (ispage)
            {
                resultsPerPage = AppSetting.LoadData().ReceiverFirstLoadCount;
                return _billInfoRepository.GetViewList(true, page, resultsPerPage);
            }
            else
            {
                return _billInfoRepository.GetViewList(false, 0, 1000);
            }
        }

        public List<ProdInfoOfReceiverBillInfo> GetProdInfoOfReceivers(string billNo)
        {
            return _prodInfoOfRepository.GetProdInfoOfReceivers(billNo);
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return _billInfoRepository.GetRowCount(IsincludeDeleted);
        }
        public int GetRowUserDataCount()
        {
            return _billInfoRepository.GetRowUserDataCount();
        }

        /// <summary>
        /// Used below for several entity types (attachments, purchase orders, returned and
        /// warehouse bills), not only receiver bills; what isEqual and removeDelete filter is up to
        /// the repository.
        /// </summary>
        public IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, IEntity
        {
            return _billInfoRepository.GetListByCondition<T>(columnName, value, isEqual, removeDelete);
        }

        /// <summary>
        /// SupplierInfo must be set, since its SupplierNo becomes FK_SUPPLIER_NO. The two
        /// timestamps come from separate DateTime.Now reads, so they can differ slightly.
        /// </summary>
        private void InsertReceiverBillInfo(ReceiverBillInfo receiverBill)
        {
            receiverBill.AddedTime = DateTime.Now;
            receiverBill.UpdatedTime = DateTime.Now;
            receiverBill.FK_SUPPLIER_NO = receiverBill.SupplierInfo.SupplierNo;
            // The bill row is inserted first, then each product and attachment is tagged with this
            // BillNo and inserted; Complete is reached only if none of these calls threw.
            using (var unitOfWork = new UnitOfWork())
            {
                _billInfoRepository.InsertReceiverBillInfo(receiverBill);
                // A null product or attachment list is skipped, so a bill can be inserted with no
                // children.
                if (receiverBill.ProdInfos != null)
                {
                    foreach (var item in receiverBill.ProdInfos)
                    {
                        // PROD_TYPE holds the class name ProdInfoOfReceiverBillInfo, which marks
                        // these product rows as belonging to a receiver bill.
                        item.PROD_TYPE = typeof(ProdInfoOfReceiverBillInfo).Name;
                        item.FK_BILL_NO = receiverBill.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfReceiver(item);
                    }
                }

                if (receiverBill.AttachmentInfos != null)
                {
                    foreach (var item in receiverBill.AttachmentInfos)
                    {
                        item.FK_BILL_NO = receiverBill.BillNo;
                        _attachmentInfoOfBILLRepository.InsertAttachmentInfo(item);
                    }
                }

                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Replaces the child sets wholesale instead of comparing them. The stored attachments and
        /// products are read before the unit of work opens, so these lists hold what existed before
        /// this save.
        /// </summary>
        private void UpdateReceiverBillInfo(ReceiverBillInfo receiverBill)
        {
            //保证修改已存储的产品信息
            List<AttachmentInfoOfBill> list = _attachmentInfoOfBILLRepository.GetAttachmentInfo(receiverBill.BillNo).ToList();
            var prods = GetProdInfoOfReceivers(receiverBill.BillNo);
            receiverBill.UpdatedTime = DateTime.Now;
            receiverBill.FK_SUPPLIER_NO = receiverBill.SupplierInfo.SupplierNo;
            using (var unitOfWork = new UnitOfWork())
            {
                _billInfoRepository.UpdateReceiverBillInfo(receiverBill);
                // Every previously stored product is soft-deleted by setting IsDeleted and
                // updating it, then all incoming ProdInfos are inserted as new rows. For example,
                // a bill stored with 3 products and saved with 2 ends with 3 deleted rows and 2
                // live ones. ProdInfos must be non-null here, because Any() is called on it
                // directly.
                foreach (var item in prods)
                {
                    item.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfReceiver(item);
                }
                if (receiverBill.ProdInfos.Any())
                {
                    foreach (var item in receiverBill.ProdInfos)
                    {
                        item.PROD_TYPE = typeof(ProdInfoOfReceiverBillInfo).Name;
                        item.FK_BILL_NO = receiverBill.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfReceiver(item);
                    }
                }
                // Attachment records, unlike products, are removed through DeleteAttachmentInfo
                // before the incoming ones are inserted again under this BillNo.
                foreach (var attachmentInfo in list)
                {
                    _attachmentInfoOfBILLRepository.DeleteAttachmentInfo(attachmentInfo);
                }

                if (receiverBill.AttachmentInfos != null)
                {
                    foreach (var item in receiverBill.AttachmentInfos)
                    {
                        item.FK_BILL_NO = receiverBill.BillNo;
                        _attachmentInfoOfBILLRepository.InsertAttachmentInfo(item);
                    }
                }

                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Writes only the bill's own row with a new UpdatedTime, outside any UnitOfWork. Products,
        /// attachments and FK_SUPPLIER_NO are left as they are.
        /// </summary>
        public void UpdateReceiverBillMainInfo(ReceiverBillInfo receiverBill)
        {
            receiverBill.UpdatedTime = DateTime.Now;
            _billInfoRepository.UpdateReceiverBillInfo(receiverBill);
        }

        /// <summary>
        /// Soft-deletes the bill and its products, removes its attachment records, then clears its
        /// attachment folder. As in the update path, the child lists are read before the unit of
        /// work opens.
        /// </summary>
        private void DeleteReceiverBillInfo(ReceiverBillInfo receiverBill)
        {
            List<AttachmentInfoOfBill> list = _attachmentInfoOfBILLRepository.GetAttachmentInfo(receiverBill.BillNo).ToList();
            var prods = GetProdInfoOfReceivers(receiverBill.BillNo);
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var item in prods)
                {
                    item.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfReceiver(item);
                }
                foreach (var attachmentInfo in list)
                {
                    _attachmentInfoOfBILLRepository.DeleteAttachmentInfo(attachmentInfo);
                }
                // The bill is flagged IsDeleted and written after its children, inside the same
                // unit of work.
                receiverBill.UpdatedTime = DateTime.Now;
                receiverBill.IsDeleted = true;
                _billInfoRepository.UpdateReceiverBillInfo(receiverBill);
                unitOfWork.Complete();
            }

            // The folder is the configured attachment path combined with the BillNo, e.g. BillNo
            // R001 gives the attachment path plus R001. This runs after the using block, so it is
            // skipped if any repository call threw.
            String temp = UrlHelper.GetAttachmentPath();
            temp = System.IO.Path.Combine(temp, receiverBill.BillNo);
            FileHelper.ClearDir(temp);
        }

        /// <summary>
        /// Returns a freshly read bill matching item.BillNo, not the passed instance; a null input
        /// or no match gives null. GetRelativeEntity fills that copy in place, so its return value
        /// is not needed here.
        /// </summary>
        public ReceiverBillInfo GetMirror(ReceiverBillInfo item, bool IsRelatedDataInclude = true)
        {
            if (item == null)
            {
                return null;
            }
            item = this.GetListByCondition<ReceiverBillInfo>("BillNo", item.BillNo).FirstOrDefault();
            if (item != null)
            {
                if (IsRelatedDataInclude)
                {
                    GetRelativeEntity(item);
                }
            }
            return item;
        }

        /// <summary>
        /// Fills the related properties of current in place and returns it. A null bill, or one
        /// with Id &lt;= 0, gets null back and is left untouched.
        /// </summary>
        public ReceiverBillInfo GetRelativeEntity(ReceiverBillInfo current)
        {
            if (current == null || current.Id <= 0)
            {
                return null;
            }
            current.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(current.FK_SUPPLIER_NO);
            // SupplierCustomNo and the main contacts are set only when the supplier lookup by
            // FK_SUPPLIER_NO finds a match.
            if (current.SupplierInfo != null)
            {
                current.SupplierCustomNo = current.SupplierInfo.SupplierCustomNo;
                current.SupplierInfo.ContacterInfos = _supplierInfoService.getMainContacterInfos(current.SupplierInfo.Id, false).ToList();
            }
            current.ProdInfos = GetProdInfoOfReceivers(current.BillNo);
            // Attachments are queried with isEqual and removeDelete both false, while the other
            // lookups keep removeDelete at its default true. The superior bill is the purchase
            // order whose BillNo equals FK_PURCHASE_ORDER_BILL_NO. Returned and warehouse-entry
            // bills are those whose FK_RECEIVER_BILL_NO points back to this bill.
            current.AttachmentInfos = this.GetListByCondition<AttachmentInfoOfBill>("FK_BILL_NO", current.BillNo, false, false).ToList();
            current.SuperiorInfo = this.GetListByCondition<PurchaseOrderBillInfo>("BillNo", current.FK_PURCHASE_ORDER_BILL_NO).FirstOrDefault();
            current.ReturnedBillInfos = this.GetListByCondition<Entity.Returned.ReturnedBillInfo>("FK_RECEIVER_BILL_NO", current.BillNo).ToList();
            current.EnterWarehouseBillInfos = this.GetListByCondition<Entity.Warehouse.EnterWarehouseBillInfo>("FK_RECEIVER_BILL_NO", current.BillNo).ToList();
            return current;
        }

        /// <summary>
        /// The repository yields a nullable value; null becomes 0.
        /// </summary>
        public long GetMaxCount()
        {
            return _billInfoRepository.GetMaxCount() ?? 0;
        }

        public List<LightBillInfo> GetLightBillInfo(string BillNO)
        {
            // The light bill entries are sorted by BillType before they are returned.
            return _billInfoRepository.GetLightBillInfo(BillNO).OrderBy(t => t.BillType).ToList();
        }

        public void Save(ReceiverBillInfo currentInfo)
        {
            // Dispatch rule: null is ignored, Id > 0 with IsDeleted goes to delete, Id > 0
            // otherwise goes to update, and any Id <= 0 goes to insert. So a new bill already
            // flagged IsDeleted is still inserted.
            if (currentInfo == null)
            {
                return;
            }
            if (currentInfo.Id > 0)
            {
                if (currentInfo.IsDeleted)
                {
                    DeleteReceiverBillInfo(currentInfo);
                }
                else
                {
                    UpdateReceiverBillInfo(currentInfo);
                }
            }
            else
            {
                InsertReceiverBillInfo(currentInfo);
            }
        }

        public string ReceiverAmount(bool hasDemoDate)
        {
            return this._billInfoRepository.ReceiverAmount(hasDemoDate);
        }
    }
}
