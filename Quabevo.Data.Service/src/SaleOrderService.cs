/*
 * Reads sale orders through repositories, fills in their related customer, contacts, product lines
 * and sale outbound bills, and writes orders with their product lines while keeping
 * Cache<SaleOrderBillInfo> in step. Most reads pass straight to ISaleOrderRepository; GetMirror
 * reads the order again from the store and can then hand it to GetRelativeEntity. SaveWithCache
 * chooses insert, modify or delete from Id and IsDeleted. Each private writer opens a ForceNew
 * unit of work and calls Complete before the cache is touched. Insert opens no unit of work
 * itself, so InsertSaleOrder and ImportSaleOrder decide how many orders share one. On modify, the
 * stored product lines are read first, then deleted and replaced by the incoming list.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;

#endregion

namespace Quabevo.Data.Service
{
    /// <summary>
    /// GetAll and GetCount at the end expose existing queries under general names; the other public
    /// methods keep sale-order names.
    /// </summary>
    public class SaleOrderService : ISaleOrderService,
        ICommonHandler<SaleOrderBillInfo>, ICacheService<SaleOrderBillInfo>
    {
        private readonly ISaleOrderRepository _saleOrderRepository;
        private readonly IProdInfoOfSaleOrderRepository _prodInfoOfSaleOrderRepository;
        private readonly ICustomerInfoRepository _customerInfoRepository;
        private readonly ICustomerContacterInfoRepository _customerContacterInfoRepository;
        private readonly ILightBillInfoService _lightBillInfoService;

        public SaleOrderService(ISaleOrderRepository saleOrderRepository, IProdInfoOfSaleOrderRepository prodInfoOfSaleOrderRepository, ICustomerInfoRepository customerInfoRepository, ICustomerContacterInfoRepository customerContacterInfoRepository, ILightBillInfoService lightBillInfoService)
        {
            _saleOrderRepository = saleOrderRepository;
            _prodInfoOfSaleOrderRepository = prodInfoOfSaleOrderRepository;
            _customerInfoRepository = customerInfoRepository;
            _customerContacterInfoRepository = customerContacterInfoRepository;
            _lightBillInfoService = lightBillInfoService;
        }

        public List<SaleOrderBillInfo> GetSaleOrderBillInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            // When paging, the resultsPerPage argument is overwritten by the configured
            // SaleOrderFirstLoadCount and only page is kept. Without paging, page and
            // resultsPerPage are both ignored and every order is returned.
            if (ispage)
            {
                resultsPerPage = AppSetting.LoadData().SaleOrderFirstLoadCount;
                return _saleOrderRepository.GetSaleOrderBillInfosByPage(page, resultsPerPage);
            }
            return _saleOrderRepository.GetSaleOrderBillInfos();
        }

        public SaleOrderBillInfo GetSaleOrderBillInfo(string strBillNo)
        {
            return _saleOrderRepository.GetSaleOrderBillInfo(strBillNo);
        }

        public List<SaleOrderBillInfo> GetSaleOrderByCustomNo(string customBillNo)
        {
            return _saleOrderRepository.GetSaleOrderBillInfosbyCustomBillNo(customBillNo);
        }


        public SaleOrderBillInfo GetLatestBillInfo()
        {
            return _saleOrderRepository.GetLatestBillInfo();
        }


        /// <summary>
        /// Returns an order read fresh from the store, not the instance passed in. Null input gives
        /// null.
        /// </summary>
        public SaleOrderBillInfo GetMirror(SaleOrderBillInfo billInfo, bool IsRelatedDataInclude = true)
        {
            if (billInfo == null) return null;
            SaleOrderBillInfo temp = billInfo;
            // An order known only by key is looked up first to learn its BillNo. For example, {Id
            // = 5, BillNo = ""} finds the row with Id 5, and that row's BillNo is used for the
            // read below.
            if (string.IsNullOrWhiteSpace(billInfo.BillNo) && billInfo.Id > 0)
                temp = _saleOrderRepository.GetListByCondition<SaleOrderBillInfo>("Id", billInfo.Id, false, true).FirstOrDefault();
            temp = GetSaleOrderBillInfo(temp.BillNo);
            if (!IsRelatedDataInclude)
                return temp;
            return GetRelativeEntity(temp);
        }

        /// <summary>
        /// Fills related data onto the given instance and returns that same object.
        /// </summary>
        public SaleOrderBillInfo GetRelativeEntity(SaleOrderBillInfo billInfo)
        {
            if (billInfo == null) return null;
            billInfo.CustomerInfo = _customerInfoRepository.GetCustomerInfo(billInfo.FK_CUSTOMER_NO);
            // Contacts are loaded only when a customer matching FK_CUSTOMER_NO was found.
            if (billInfo.CustomerInfo != null)
            {
                billInfo.CustomerInfo.ContacterInfos =
                    _customerContacterInfoRepository.GetContacterInfos(billInfo.CustomerInfo.CustomerNo).ToList();
            }
            billInfo.ProdInfos = GetProdInfoOfOrders(billInfo.BillNo);
            // The outbound bill service is taken from the container on each call rather than from
            // the constructor.
            IOutWarehouseBillInfoService outBillService = ClassFactory.GetInstance<IOutWarehouseBillInfoService>();

            var allSubBillItems = _lightBillInfoService.GetAllSubBillBySaleOrder(billInfo.BillNo);
            OutWarehouseBillInfo billItem;
            foreach (var item in allSubBillItems)
            {
                // Only sub bills of type SaleOutwarehouse are kept. Each one is reloaded by BillNo
                // and expanded by the outbound service's own GetRelativeEntity.
                if (item.BillType == (int)BillTypeEnum.SaleOutwarehouse)
                {
                    billItem = outBillService.GetListByCondition<OutWarehouseBillInfo>("BillNo", item.BillNo, false, true).FirstOrDefault();
                    billItem = outBillService.GetRelativeEntity(billItem);
                    // The list is created only when needed, so with no outbound sub bill it stays
                    // as it was, possibly null. When it already exists it is appended to, not
                    // cleared.
                    if (billInfo.OutWarehouseBillInfos == null) billInfo.OutWarehouseBillInfos = new List<OutWarehouseBillInfo>();
                    billInfo.OutWarehouseBillInfos.Add(billItem);
                }

            }
            return billInfo;
        }

        public List<ProdInfoOfSaleOrder> GetProdInfoOfOrders(string billNo)
        {
            return _prodInfoOfSaleOrderRepository.GetProdInfoOfOrders(billNo);
        }

        public long CountNonDelivery()
        {
            return _saleOrderRepository.CountNonDelivery();
        }

        public decimal GetOrderAmount()
        {
            return _saleOrderRepository.GetOrderAmount();
        }



        public Tuple<decimal?, decimal?, decimal?> GetPriceInfoByProd(string prodNo)
        {
            return _saleOrderRepository.GetPriceInfoByProd(prodNo);
        }

        public decimal? GetProdLatestPrice(string prodNo)
        {
            return _saleOrderRepository.GetProdLatestPrice(prodNo);
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return _saleOrderRepository.GetRowCount(IsincludeDeleted);
        }

        /// <summary>
        /// All orders share one unit of work, and Complete is reached only if every Insert returns
        /// without throwing.
        /// </summary>
        public void ImportSaleOrder(IList<SaleOrderBillInfo> SaleOrderBillInfos)
        {
            using (var unitOfWork = new UnitOfWork(UnitOfWorkOption.ForceNew))
            {
                foreach (var item in SaleOrderBillInfos)
                {
                    Insert(item);
                }
                unitOfWork.Complete();
            }
        }

        public void SaveWithCache(SaleOrderBillInfo item)
        {

            if (item == null) return;
            // The placeholder "无" ("none") in these two fields is stored as an empty string.
            item.ProjectName = item.ProjectName == "无" ? "" : item.ProjectName;
            item.SupplierContacterName = item.SupplierContacterName == "无" ? "" : item.SupplierContacterName;
            if (item.Id > 0)
            {
                //存在主键则是更新或删除，否则是新增
                if (item.IsDeleted == true)
                {
                    // In every branch the database write runs first, and the cache changes only
                    // after it returns.
                    DeleteSaleOrder(item);
                    Cache<SaleOrderBillInfo>.Remove(item);
                    return;
                }
                ModifySaleOrder(item);
                Cache<SaleOrderBillInfo>.Update(item);

            }
            else
            {
                InsertSaleOrder(item);
                Cache<SaleOrderBillInfo>.Add(item);
            }
        }

        private void InsertSaleOrder(SaleOrderBillInfo billInfo)
        {
            using (var unitOfWork = new UnitOfWork(UnitOfWorkOption.ForceNew))
            {
                Insert(billInfo);
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// Writes an order and its lines without opening a unit of work, so the caller must provide
        /// one.
        /// </summary>
        private void Insert(SaleOrderBillInfo billInfo)
        {
            // SaleOrderDate must be set: .Value on an empty nullable throws
            // InvalidOperationException before anything is written.
            billInfo.BillCustomNo = ClassFactory.GetInstance<ISerialNumService>().GetCustomNo(SystemModule.SaleManagement, billInfo.SaleOrderDate.Value);
            billInfo.AddedTime = DateTime.Now;
            billInfo.UpdatedTime = DateTime.Now;
            // The order is inserted before its lines. Each line's FK_BILL_NO is then set from
            // billInfo.BillNo as it stands after this insert.
            _saleOrderRepository.InsertSaleOrder(billInfo);
            if (billInfo.ProdInfos != null)
            {
                foreach (var item1 in billInfo.ProdInfos)
                {
                    item1.FK_BILL_NO = billInfo.BillNo;
                    _prodInfoOfSaleOrderRepository.InsertprodInfoOfSaleOrder(item1);
                }
            }
        }

        private void ModifySaleOrder(SaleOrderBillInfo billInfo)
        {
            // The stored lines are read before the unit of work opens, so they are the lines that
            // will be deleted below.
            var prodInfolist = _prodInfoOfSaleOrderRepository.GetProdInfoOfOrders(billInfo.BillNo);

            using (var unitOfWork = new UnitOfWork(UnitOfWorkOption.ForceNew))
            {
                billInfo.UpdatedTime = DateTime.Now;
                // CustomerInfo must be non-null, because the customer key is copied from it onto
                // the order.
                billInfo.FK_CUSTOMER_NO = billInfo.CustomerInfo.CustomerNo;
                _saleOrderRepository.UpdateSaleOrder(billInfo);

                // A null ProdInfos leaves the stored lines untouched. An empty list deletes them
                // all and inserts none.
                if (billInfo.ProdInfos != null)
                {
                    foreach (var item1 in prodInfolist)
                    {
                        _prodInfoOfSaleOrderRepository.DeleteprodInfoOfSaleOrder(item1);
                    }


                    foreach (var item1 in billInfo.ProdInfos)
                    {
                        item1.FK_BILL_NO = billInfo.BillNo;
                        _prodInfoOfSaleOrderRepository.InsertprodInfoOfSaleOrder(item1);
                    }
                }
                unitOfWork.Complete();

            }

        }

        /// <summary>
        /// Does the same as ModifySaleOrder without a unit of work or Complete, so the caller
        /// decides how these writes are grouped. It copies the supplier key from SupplierInfo,
        /// which must be non-null, instead of the customer key.
        /// </summary>
        public void ModifyWithNotUnitOfWork(SaleOrderBillInfo billInfo)
        {
            if (billInfo == null) return;
            var prodInfolist = _prodInfoOfSaleOrderRepository.GetProdInfoOfOrders(billInfo.BillNo);
            billInfo.UpdatedTime = DateTime.Now;
            billInfo.FK_SUPPLIER_NO = billInfo.SupplierInfo.SupplierNo;
            _saleOrderRepository.UpdateSaleOrder(billInfo);

            if (billInfo.ProdInfos != null)
            {
                foreach (var item1 in prodInfolist)
                {
                    _prodInfoOfSaleOrderRepository.DeleteprodInfoOfSaleOrder(item1);
                }

                foreach (var item1 in billInfo.ProdInfos)
                {
                    item1.FK_BILL_NO = billInfo.BillNo;
                    _prodInfoOfSaleOrderRepository.InsertprodInfoOfSaleOrder(item1);
                }
            }
        }

        /// <summary>
        /// The lines are read before the unit of work opens. The order row is deleted first, then
        /// each line, and a null line list is skipped.
        /// </summary>
        private void DeleteSaleOrder(SaleOrderBillInfo currentInfo)
        {
            var prodInfolist = _prodInfoOfSaleOrderRepository.GetProdInfoOfOrders(currentInfo.BillNo);
            using (var unitOfWork = new UnitOfWork(UnitOfWorkOption.ForceNew))
            {
                _saleOrderRepository.DeleteSaleOrder(currentInfo);
                if (prodInfolist != null)
                {
                    foreach (var item1 in prodInfolist)
                    {
                        _prodInfoOfSaleOrderRepository.DeleteprodInfoOfSaleOrder(item1);
                    }
                }
                unitOfWork.Complete();
            }

        }





        /// <summary>
        /// isJustPart is passed on as ispage with page 0, so true returns the first configured page
        /// and false returns every order.
        /// </summary>
        public IEnumerable<SaleOrderBillInfo> GetAll(bool isJustPart = false)
        {
            return GetSaleOrderBillInfos(isJustPart);
        }


        /// <summary>
        /// Uses GetRowCount's default, so deleted rows are not counted.
        /// </summary>
        public int GetCount()
        {
            return GetRowCount();
        }


    }
}
