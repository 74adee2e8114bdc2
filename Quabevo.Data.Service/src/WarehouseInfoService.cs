/*
 * Reads and writes stock rows (WarehouseInfo) through one repository and applies quantity changes
 * keyed by product number. UpdateWarehouse and RecalcWarehouse each build a list of changed rows
 * and pass it to SaveAll, which runs Save on every row inside a single UnitOfWork. Save dispatches
 * on Id and IsDeleted to insert, update or mark a row deleted. The counting and paging methods
 * load the full list with GetList and filter it in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.Container;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;

namespace Quabevo.Data.Service
{
    public class WarehouseInfoService : IWarehouseInfoService
    {
        private readonly IWarehouseInfoRepository _billInfoRepository;

        public WarehouseInfoService(IWarehouseInfoRepository warehouseInfoRepository)
        {
            _billInfoRepository = warehouseInfoRepository;
        }

        public IEnumerable<WarehouseInfo> GetList()
        {
            return _billInfoRepository.GetList();
        }

        /// <summary>
        /// With ispage, page (from 0) of resultsPerPage rows; otherwise every stock row.
        /// </summary>
        public IEnumerable<WarehouseInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            var list = GetList();
            // For example, page 2 with 1000 rows per page skips 2000 rows and takes the next 1000.
            return ispage ? list.Skip(page * resultsPerPage).Take(resultsPerPage) : list;
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return _billInfoRepository.GetRowCount(IsincludeDeleted);
        }

        /// <summary>
        /// Stock rows below zero, above the upper or below the lower limit; a missing quantity or
        /// limit never counts.
        /// </summary>
        public long CountNegative()
        {
            // Each count loads every stock row and compares in memory; with a nullable quantity, a
            // comparison against null is false.
            return GetList().LongCount(x => x.NowQuantity < 0);
        }

        public long CountOver()
        {
            return GetList().LongCount(x => x.NowQuantity > x.UpperQuantity);
        }

        public long CountUnder()
        {
            return GetList().LongCount(x => x.NowQuantity < x.LowerQuantity);
        }

        /// <summary>
        /// True when a stock-in or stock-out bill that is not deleted lists the product.
        /// </summary>
        public bool CheckBillReferenced(WarehouseInfo info)
        {
            if (info == null)
            {
                return false;
            }
            // The product number is wrapped in % on both sides, so it can match anywhere in a
            // bill's ProdNos text. A stock-in match returns true before the stock-out bills are
            // queried.
            var prodNo = "%" + info.FK_PROD_NO + "%";
            return _billInfoRepository.GetListByCondition<EnterWarehouseBillInfo>("ProdNos", prodNo).Any()
                || _billInfoRepository.GetListByCondition<OutWarehouseBillInfo>("ProdNos", prodNo).Any();
        }

    

    

        /// <summary>
        /// 根据商品编号获取库存信息
        /// </summary>
        /// <param name="strProdNo"></param>
        /// <returns></returns>
        public Entity.Warehouse.WarehouseInfo GetWarehouseInfoByProdNo(string strProdNo)
        {
            return _billInfoRepository.GetWarehouseInfoByProdNo(strProdNo);
        }

        #region Method


        /// <summary>
        /// A missing quantity is stored as 0.
        /// </summary>
        private void InsertBillInfo(WarehouseInfo currentInfo)
        {
            if (!currentInfo.NowQuantity.HasValue)
            {
                currentInfo.NowQuantity = 0;
            }
            _billInfoRepository.InsertWarehouseInfo(currentInfo);
        }

        private void UpdateBillInfo(WarehouseInfo currentInfo)
        {
            _billInfoRepository.UpdateWarehouseInfo(currentInfo);


        }

        /// <summary>
        /// Marks the row deleted and writes it back as an update; the row itself stays in the
        /// store.
        /// </summary>
        private void DeleteBillInfo(WarehouseInfo currentInfo)
        {
            currentInfo.IsDeleted = true;

            _billInfoRepository.UpdateWarehouseInfo(currentInfo);

        }
        #endregion

        #region 数据访问层

        public void Save(Entity.Warehouse.WarehouseInfo item)
        {
            if (item == null)
            {
                return;
            }

            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    DeleteBillInfo(item);
                }
                else
                {
                    UpdateBillInfo(item);
                }
            }
            else
            {
                InsertBillInfo(item);
            }
        }

        /// <summary>
        /// A null or empty list returns before any UnitOfWork is opened. Complete is reached only
        /// when every Save has returned.
        /// </summary>
        public void SaveAll(IList<WarehouseInfo> items)
        {
            if (items == null || items.Count <= 0)
            {
                return;
            }

            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                foreach (var item in items)
                {
                    Save(item);
                }
                unitOfWork.Complete();
            }

        }



        /// <summary>
        /// A product with no stored row counts as 0. Products already below zero are not listed.
        /// For example, stored 3 with delta -5 gives -2 and is listed, stored -1 with delta -5 is
        /// not listed, and no row with delta -2 is listed.
        /// </summary>
        public List<string> WillBecomeNegativeProdNos(Dictionary<string, decimal> prodsDeltaQuantity)
        {
            var data = new List<string>();
            var dataInDb = _billInfoRepository.GetWarehouseInfos(prodsDeltaQuantity.Keys).ToList();

            foreach (var item in prodsDeltaQuantity)
            {
                decimal prodQtyIndb = 0;
                var rec = dataInDb.FirstOrDefault(r => r.FK_PROD_NO == item.Key);
                if (rec != null)
                    prodQtyIndb = rec.NowQuantity ?? 0;

                if (prodQtyIndb >= 0)
                {
                    if (prodQtyIndb + item.Value < 0)
                    {
                        data.Add(item.Key);
                    }
                }
            }
            return data;
        }

        public List<WarehouseInfo> UpdateWarehouse(Dictionary<string, decimal> prodsDeltaQuantity)
        {
            // Sums the deltas per product number, giving one entry per key of the dictionary.
            var prodsDelta = prodsDeltaQuantity.GroupBy(c => c.Key)
                .Select(g => new { ProdNo = g.Key, DeltaQuantity = g.Sum(a => a.Value) });
            var dataInDb = _billInfoRepository.GetWarehouseInfos(prodsDeltaQuantity.Keys).ToList();
            var result = new List<WarehouseInfo>();
            foreach (var item in prodsDelta)
            {
                // Zero deltas are skipped, so they create no row and write nothing.
                if (item.DeltaQuantity == 0)
                {
                    continue;
                }

                var rec = dataInDb.FirstOrDefault(r => r.FK_PROD_NO == item.ProdNo);
                if (rec == null)
                {
                    // A product with no stored row gets a new row that starts from 0. For example,
                    // a delta of 4 creates a row with 4, while a stored 5 with a delta of -3
                    // becomes 2.
                    rec = WarehouseInfo.New();
                    rec.FK_PROD_NO = item.ProdNo;
                }
                rec.NowQuantity = (rec.NowQuantity ?? 0) + item.DeltaQuantity;
                result.Add(rec);
            }
            // Every changed row is written in one UnitOfWork, and the same rows are returned with
            // their new quantities.
            this.SaveAll(result);

            return result;

        }

        public void RecalcWarehouse()
        {
            // With nothing recalculated, nothing is loaded or saved.
            var recalcedList = _billInfoRepository.GetRecalcedList();
            if (recalcedList.Count == 0)
            {
                return;
            }
            var warehouseInDb = this.GetList().ToList();
            var listToSave = new List<WarehouseInfo>();

            foreach (var item in recalcedList)
            {
                var recordRecalced = item.NowQuantity ?? 0;
                // An item with an empty product number matches no stored row.
                var warehouseInDbRecord = warehouseInDb.FirstOrDefault(r =>
                  !string.IsNullOrEmpty(item.FK_PROD_NO) && r.FK_PROD_NO == item.FK_PROD_NO);
                if (warehouseInDbRecord != null)
                {
                    // Only rows whose stored quantity differs from the recalculated one are saved;
                    // a missing stored quantity counts as 0.
                    if (warehouseInDbRecord.NowQuantity.GetValueOrDefault() != recordRecalced)
                    {
                        warehouseInDbRecord.NowQuantity = recordRecalced;
                        listToSave.Add(warehouseInDbRecord);
                    }
                }
                else
                {
                    // With no stored row, a new one is created only for a non-zero result, so a
                    // recalculated 0 adds nothing.
                    if (recordRecalced != 0)
                    {
                        warehouseInDbRecord = WarehouseInfo.New();
                        warehouseInDbRecord.FK_PROD_NO = item.FK_PROD_NO;
                        warehouseInDbRecord.NowQuantity = recordRecalced;
                        listToSave.Add(warehouseInDbRecord);
                    }
                }

            }
            if (listToSave.Any())
            {
                this.SaveAll(listToSave);
            }

        }
        #endregion
    }
}
