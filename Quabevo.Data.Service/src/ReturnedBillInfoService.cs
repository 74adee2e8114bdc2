/*
 * Reads and writes returned bills with their product rows and attachment records, using a
 * returned-bill repository, a product repository, the shared attachment repository and the
 * supplier service. Save routes a bill by Id and IsDeleted to a private insert, update or soft
 * delete. Each of these groups its repository calls in one UnitOfWork and links children through
 * FK_BILL_NO. For reads, GetMirror reloads a bill by BillNo and GetRelativeEntity attaches the
 * supplier, products, attachments and the receiver bill it came from.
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
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Repository.Interface.Receiver;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    [AOPClass]
    public class ReturnedBillInfoService : IReturnedBillInfoService, ICommonHandler<ReturnedBillInfo>
    {
        private IReturnedBillInfoRepository _billInfoRepository;
        private IProdInfoOfReturnedRepository _prodInfoOfRepository;
        private ISupplierInfoService _supplierInfoService;
        public IAttachmentInfoOfBILLRepository _attachmentInfoOfBILLRepository;

        /// <summary>
        /// The parameter order differs from the receiver service: the attachment repository comes
        /// before the supplier service.
        /// </summary>
        public ReturnedBillInfoService(IReturnedBillInfoRepository billInfoRepository, IProdInfoOfReturnedRepository prodInfoOfReceiverRepository, IAttachmentInfoOfBILLRepository attachmentInfoOfBillRepository, ISupplierInfoService supplierInfoService)
        {
            _billInfoRepository = billInfoRepository;
            _supplierInfoService = supplierInfoService;
            _prodInfoOfRepository = prodInfoOfReceiverRepository;
            _attachmentInfoOfBILLRepository = attachmentInfoOfBillRepository;
        }

        public List<LightBillInfo> GetLightBillInfo(string billNO)
        {
            // Unlike the receiver service, the list is returned in whatever order the repository
            // gives, with no sort.
            return _billInfoRepository.GetLightBillInfo(billNO);
        }

        public IEnumerable<ReturnedBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            // When paging, resultsPerPage is replaced by ReturnedFirstLoadCount from the loaded
            // AppSetting. Without paging, the fixed values 0 and 1000 are passed, whatever the
            // caller supplied.
            if (ispage)
            {
                resultsPerPage = AppSetting.LoadData().ReturnedFirstLoadCount;
                return _billInfoRepository.GetViewList(true, page, resultsPerPage);
            }
            else
            {
                return _billInfoRepository.GetViewList(false, 0, 1000);
            }
        }

        public List<ProdInfoOfReturnedBillInfo> GetProdInfoOfReturnedBills(string billNo)
        {
            return _prodInfoOfRepository.GetProdInfoOfReturnedBills(billNo);
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return _billInfoRepository.GetRowCount(IsincludeDeleted);
        }

        public IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, IEntity
        {
            return _billInfoRepository.GetListByCondition<T>(columnName, value, isEqual, removeDelete);
        }

        /// <summary>
        /// Returns a freshly read bill matching item.BillNo, or null when the input is null or
        /// nothing matches.
        /// </summary>
        public ReturnedBillInfo GetMirror(ReturnedBillInfo item, bool IsRelatedDataInclude = true)
        {
            if (item == null)
            {
                return null;
            }
            item = this.GetListByCondition<ReturnedBillInfo>("BillNo", item.BillNo).FirstOrDefault();
            if (item != null)
            {
                if (IsRelatedDataInclude)
                {
                    // Here GetRelativeEntity's result replaces item, so a bill read back with Id
                    // <= 0 would be returned as null.
                    item = GetRelativeEntity(item);
                }
            }
            return item;
        }

        public ReturnedBillInfo GetRelativeEntity(ReturnedBillInfo current)
        {
            // A null bill or one without a stored Id (Id <= 0) gets null back; otherwise the same
            // instance is filled in place.
            if (current == null || current.Id <= 0)
            {
                return null;
            }
            current.SupplierInfo = _supplierInfoService.GetSupplierBySupplierNo(current.FK_SUPPLIER_NO);
            if (current.SupplierInfo != null)
            {
                current.SupplierCustomNo = current.SupplierInfo.SupplierCustomNo;
                current.SupplierInfo.ContacterInfos = _supplierInfoService.getMainContacterInfos(current.SupplierInfo.Id, false).ToList();
            }
            current.ProdInfos = GetProdInfoOfReturnedBills(current.BillNo);
            // Attachments are queried with removeDelete false, unlike the superior-bill lookup.
            // The superior bill is the receiver bill whose BillNo equals FK_RECEIVER_BILL_NO.
            current.AttachmentInfos = this.GetListByCondition<AttachmentInfoOfBill>("FK_BILL_NO", current.BillNo, false, false).ToList();
            current.SuperiorInfo = this.GetListByCondition<ReceiverBillInfo>("BillNo", current.FK_RECEIVER_BILL_NO).FirstOrDefault();
            return current;
        }

        public long GetMaxCount()
        {
            // A null maximum from the repository becomes 0.
            return _billInfoRepository.GetMaxCount() ?? 0;
        }
        public int GetRowUserDataCount()
        {
            return _billInfoRepository.GetRowUserDataCount();
        }

        public void Save(ReturnedBillInfo currentInfo)
        {
            // Dispatch rule: null does nothing, Id > 0 with IsDeleted deletes, Id > 0 otherwise
            // updates, and Id <= 0 inserts regardless of IsDeleted.
            if (currentInfo == null)
            {
                return;
            }
            if (currentInfo.Id > 0)
            {
                if (currentInfo.IsDeleted)
                {
                    DeleteReturnedBillInfo(currentInfo);
                }
                else
                {
                    UpdateReturnedBillInfo(currentInfo);
                }
            }
            else
            {
                InsertReturnedBillInfo(currentInfo);
            }
        }
        /// <summary>
        /// SupplierInfo must be non-null, because its SupplierNo is copied into FK_SUPPLIER_NO
        /// before anything is written.
        /// </summary>
        private void InsertReturnedBillInfo(ReturnedBillInfo currentInfo)
        {
            currentInfo.AddedTime = DateTime.Now;
            currentInfo.UpdatedTime = DateTime.Now;
            currentInfo.FK_SUPPLIER_NO = currentInfo.SupplierInfo.SupplierNo;
            // The bill row is inserted before its children, and each child gets this BillNo as
            // FK_BILL_NO. A null ProdInfos or AttachmentInfos list is skipped.
            using (var unitOfWork = new UnitOfWork())
            {
                _billInfoRepository.InsertReturnedBillInfo(currentInfo);
                if (currentInfo.ProdInfos != null)
                {
                    foreach (var item in currentInfo.ProdInfos)
                    {
                        // PROD_TYPE is set to the class name ProdInfoOfReturnedBillInfo to mark
                        // the row as a returned-bill product.
                        item.PROD_TYPE = typeof(ProdInfoOfReturnedBillInfo).Name;
                        item.FK_BILL_NO = currentInfo.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfReturned(item);
                    }
                }

                if (currentInfo.AttachmentInfos != null)
                {
                    foreach (var item in currentInfo.AttachmentInfos)
                    {
                        item.FK_BILL_NO = currentInfo.BillNo;
                        _attachmentInfoOfBILLRepository.InsertAttachmentInfo(item);
                    }
                }

                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// The stored products and attachment records are read before the unit of work opens. The
        /// loops below therefore act on the state from before this save, and the incoming lists
        /// replace it entirely.
        /// </summary>
        private void UpdateReturnedBillInfo(ReturnedBillInfo currentInfo)
        {
            //保证修改已存储的产品信息
            List<AttachmentInfoOfBill> list = _attachmentInfoOfBILLRepository.GetAttachmentInfo(currentInfo.BillNo).ToList();
            var prods = GetProdInfoOfReturnedBills(currentInfo.BillNo);
            currentInfo.UpdatedTime = DateTime.Now;
            currentInfo.FK_SUPPLIER_NO = currentInfo.SupplierInfo.SupplierNo;
            using (var unitOfWork = new UnitOfWork())
            {
                _billInfoRepository.UpdateReturnedBillInfo(currentInfo);
                // Old product rows are soft-deleted, never removed, and the incoming ProdInfos are
                // inserted as new rows, so repeated saves accumulate deleted rows. ProdInfos must
                // not be null here, since Any() is called on it.
                foreach (var item in prods)
                {
                    item.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfReturned(item);
                }
                if (currentInfo.ProdInfos.Any())
                {
                    foreach (var item in currentInfo.ProdInfos)
                    {
                        item.PROD_TYPE = typeof(ProdInfoOfReturnedBillInfo).Name;
                        item.FK_BILL_NO = currentInfo.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfReturned(item);
                    }
                }

                // Old attachment records are deleted outright, then the incoming ones are inserted
                // with this BillNo.
                foreach (var attachmentInfo in list)
                {
                    _attachmentInfoOfBILLRepository.DeleteAttachmentInfo(attachmentInfo);
                }

                if (currentInfo.AttachmentInfos != null)
                {
                    foreach (var item in currentInfo.AttachmentInfos)
                    {
                        item.FK_BILL_NO = currentInfo.BillNo;
                        _attachmentInfoOfBILLRepository.InsertAttachmentInfo(item);
                    }
                }

                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Soft-deletes the products and the bill, and deletes the attachment records, all in one
        /// unit of work. The child lists are read before that unit of work opens.
        /// </summary>
        private void DeleteReturnedBillInfo(ReturnedBillInfo currentInfo)
        {
            List<AttachmentInfoOfBill> list = _attachmentInfoOfBILLRepository.GetAttachmentInfo(currentInfo.BillNo).ToList();
            var prods = GetProdInfoOfReturnedBills(currentInfo.BillNo);
            using (var unitOfWork = new UnitOfWork())
            {
                foreach (var item in prods)
                {
                    item.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfReturned(item);
                }
                foreach (var attachmentInfo in list)
                {
                    _attachmentInfoOfBILLRepository.DeleteAttachmentInfo(attachmentInfo);
                }
                // The bill row is stamped and flagged IsDeleted last, after its children have been
                // handled.
                currentInfo.UpdatedTime = DateTime.Now;
                currentInfo.IsDeleted = true;
                _billInfoRepository.UpdateReturnedBillInfo(currentInfo);
                unitOfWork.Complete();
            }
            //附件文件夹随单据删除
            String temp = UrlHelper.GetAttachmentPath();
            // The folder path is the attachment root joined with the BillNo. It is reached only
            // when the using block finished without an exception.
            temp = System.IO.Path.Combine(temp, currentInfo.BillNo);
            FileHelper.ClearDir(temp);
        }
    }
}
