/*
 * Reads and saves stock-check bills with their product lines, and turns a finished check into
 * stock entry and exit bills. SaveWithCache is the save entry point: it picks insert, update or
 * soft delete from the bill's Id and IsDeleted flag, then mirrors the change into the shared Cache
 * of bills. FinishCheckWithCache and DeleteCascadeWithCache call the entry and exit bill services
 * and then this save, all inside one UnitOfWork, and gather the bills and warehouse records
 * involved into a CheckBillAffectObject. Product lines are tied to their bill by BillNo, not by
 * Id, and are replaced by soft-deleting old rows and inserting new ones.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Quabevo.Core.Common;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Core.Container;
using Quabevo.Data.Repository;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    public class CheckWarehouseBillInfoService : ICheckWarehouseBillInfoService, ICommonHandler<CheckWarehouseBillInfo>, ICacheService<CheckWarehouseBillInfo>
    {
        private readonly ICheckWarehouseBillInfoRepository _billInfoRepository;
        private readonly IProdInfoOfCheckWarehouseRepository _prodInfoOfRepository;
        private readonly IEnterWarehouseBillInfoService _enterWarehouseInfoService;
        private readonly IOutWarehouseBillInfoService _outWarehouseInfoService;
        private readonly IWarehouseInfoService _warehouseInfoService;

        public CheckWarehouseBillInfoService(ICheckWarehouseBillInfoRepository billInfoRepository,
            IProdInfoOfCheckWarehouseRepository prodInfoRepository,
            IEnterWarehouseBillInfoService enterWarehouseBillInfoService,
            IOutWarehouseBillInfoService outWarehouseBillInfoService,IWarehouseInfoService warehouseInfoService)
        {
            _billInfoRepository = billInfoRepository;
            _prodInfoOfRepository = prodInfoRepository;
            _enterWarehouseInfoService = enterWarehouseBillInfoService;
            _outWarehouseInfoService = outWarehouseBillInfoService;
            _warehouseInfoService = warehouseInfoService;
        }

        #region 细读
        

        /// <summary>
        /// 获取轻量级的盘点单
        /// </summary>
        public List<LightBillInfo> GetLightBillInfo(string billNO)
        {
            return _billInfoRepository.GetLightBillInfo(billNO);
        }
        #endregion


        #region implement iservice


        public IEnumerable<CheckWarehouseBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            // When paging, the caller's resultsPerPage is replaced by the configured first-load
            // count; otherwise page and resultsPerPage are ignored, so GetViewList(false, 3, 50)
            // still calls the repository with (false, 0, 1000).
            if (ispage)
            {
                resultsPerPage = AppSetting.LoadData().CheckWarehouseFirstLoadCount;
                return _billInfoRepository.GetViewList(true, page, resultsPerPage);
            }
            return _billInfoRepository.GetViewList(false, 0, 1000);

        }

        public CheckWarehouseBillInfo  GetRelativeEntity(CheckWarehouseBillInfo current)
        {
            // Returns null for a null or unsaved bill (Id 0 or below); otherwise loads its lines
            // by BillNo onto the same instance, so the argument itself is changed and returned.
            if (current == null || current.Id <= 0)
            {
                return null;
            }

            current.ProdInfos = _prodInfoOfRepository.GetProdInfoOfCheckBills(current.BillNo);
            
            return current;
        }

        public int GetRowCount(bool IsincludeDeleted=false)
        {
            return _billInfoRepository.GetRowCount(IsincludeDeleted);
        }

       

        #endregion

        /// <summary>
        /// 根据某一属性相同获取实体列表
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        /// <param name="isEqual"></param>
        public IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class,IEntity
        {
            return _billInfoRepository.GetListByCondition<T>(columnName, value, isEqual, removeDelete);
        }

        /// <summary>
        /// 根据制定实体获取相似实体
        /// </summary>
        /// <param name="item">查询条件</param>
        /// <param name="IsRelatedDataInclude"></param>
        public CheckWarehouseBillInfo GetMirror(CheckWarehouseBillInfo item, bool IsRelatedDataInclude = true)
        {
            // The argument only supplies BillNo and must not be null; the lookup uses the default
            // isEqual and removeDelete flags and keeps the first match, so a bill that is not
            // found returns null with no relations loaded.
            item = this.GetListByCondition<CheckWarehouseBillInfo>("BillNo", item.BillNo).FirstOrDefault();
            if (item != null)
            {
                if (IsRelatedDataInclude)
                {
                    item = GetRelativeEntity(item);
                }
            }

            return item;
        }

        #region 保存方法扩展

        /// <summary>
        /// 插入档案
        /// </summary>
        /// <param name="currentInfo"></param>
        private void InsertCheckBillInfo(CheckWarehouseBillInfo currentInfo)
        {
            currentInfo.AddedTime = System.DateTime.Now;
            currentInfo.UpdatedTime = System.DateTime.Now;
            // Header and lines are written inside one UnitOfWork, which is completed only after
            // every line insert has returned.
            using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.CommitOnExit))
            {
                _billInfoRepository.InsertCheckInfo(currentInfo);
                // A bill with null ProdInfos is saved as a header only.
                if (currentInfo.ProdInfos != null)
                {
                    foreach (var prod in currentInfo.ProdInfos)
                    {
                        // Lines reference their bill by BillNo, so BillNo must be set on the
                        // header before this method runs.
                        prod.FK_BILL_NO = currentInfo.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfCheck(prod);
                    }
                }
                unitOfWork.Complete();
            }
        }



        /// <summary>
        /// 更新档案
        /// </summary>
        /// <param name="currentInfo"></param>
        private void UpdateCheckBillInfo(CheckWarehouseBillInfo currentInfo)
        {
            // Existing lines are read by BillNo before the unit of work starts, so an update that
            // changed BillNo would not find the old lines.
            var oldList = _prodInfoOfRepository.GetProdInfoOfCheckBills(currentInfo.BillNo).ToList();
            currentInfo.UpdatedTime = System.DateTime.Now;
            using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.CommitOnExit))
            {
                _billInfoRepository.UpdateCheckInfo(currentInfo);
                //删除旧的
                foreach (var old in oldList)
                {
                    // Old lines are not matched against new ones: all are soft-deleted and every
                    // current line is inserted again, so changing lines A and B to A and C leaves
                    // A and B flagged deleted and adds new rows for A and C.
                    old.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfCheck(old);
                }
                //添加新的
                if (currentInfo.ProdInfos.Any())
                {
                    // ProdInfos must be non-null here, unlike in InsertCheckBillInfo; an empty
                    // list leaves the bill with no live lines.
                    foreach (var prod in currentInfo.ProdInfos)
                    {
                        prod.FK_BILL_NO = currentInfo.BillNo;
                        _prodInfoOfRepository.InsertProdInfoOfCheck(prod);
                    }
                }
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// 删除盘点单信息
        /// </summary>
        /// <param name="currentInfo"></param>
        private void DeleteCheckBillInfo(CheckWarehouseBillInfo currentInfo)
        {
            // Deletion is soft: lines and header are flagged IsDeleted and updated, and the
            // header's UpdatedTime is refreshed.
            var oldList = _prodInfoOfRepository.GetProdInfoOfCheckBills(currentInfo.BillNo).ToList();
            using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.CommitOnExit))
            {
                foreach (var old in oldList)
                {
                    old.IsDeleted = true;
                    _prodInfoOfRepository.UpdateProdInfoOfCheck(old);
                }
                currentInfo.UpdatedTime = System.DateTime.Now;
                currentInfo.IsDeleted = true;
                _billInfoRepository.UpdateCheckInfo(currentInfo);
                unitOfWork.Complete();
            }

            //清除附件目录
           
                var rootPath = UrlHelper.GetAttachmentPath();
                // The attachment folder named after BillNo is cleared after the unit of work has
                // been disposed, outside the database work.
                rootPath = Path.Combine(rootPath, currentInfo.BillNo);
                FileHelper.ClearDir(rootPath);
         

        }

        #endregion


        #region 带缓存的保存方法

        /// <summary>
        /// 带缓存的保存方法
        /// </summary>
        /// <param name="currentInfo"></param>
        public void SaveWithCache(CheckWarehouseBillInfo currentInfo)
        {
            if (currentInfo == null)
            {
                return;
            }
            // Id picks the path: Id 0 or less inserts and adds to the cache; a positive Id with
            // IsDeleted set soft-deletes and removes from the cache; any other positive Id updates
            // and refreshes the cache. For example Id 7 with IsDeleted false goes to
            // UpdateCheckBillInfo.
            if (currentInfo.Id > 0)
            {
                //删除
                if (currentInfo.IsDeleted)
                {
                    DeleteCheckBillInfo(currentInfo);
                    Cache<CheckWarehouseBillInfo>.Remove(currentInfo);
                    return;
                }
                UpdateCheckBillInfo(currentInfo);
                Cache<CheckWarehouseBillInfo>.Update(currentInfo);
                return;
            }
            //新增
            InsertCheckBillInfo(currentInfo);
            Cache<CheckWarehouseBillInfo>.Add(currentInfo);
        }


        /// <summary>
        /// 完成盘点单
        /// </summary>
        public CheckBillAffectObject FinishCheckWithCache(CheckWarehouseBillInfo currentInfo)
        {
            // The result starts with null bills and an empty record list; a bill stays null when
            // no line has the matching sign.
            CheckBillAffectObject resultObj=new CheckBillAffectObject();
            ISerialNumService serialService = ClassFactory.GetInstance<ISerialNumService>();
            using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.CommitOnExit))
            {
                // Lines are split by the sign of ProfitLossQuantity: positive lines lead to an
                // entry bill, negative ones to an exit bill, zero lines to neither. With
                // quantities +3, -2 and 0 both bills are created; with only zeros the result holds
                // no bills and no warehouse records.
                List<ProdInfoOfCheckWarehouse> addList = currentInfo.ProdInfos.Where(r => r.ProfitLossQuantity > 0).ToList();

                if (addList.Any())
                {
                    // The entry bill is built from the whole check bill and given a fresh entry
                    // serial number before its deltas are computed with false, where
                    // DeleteCascadeWithCache passes true.
                    var newEnterWarehouseBillInfo = EnterWarehouseBillInfo.Copy(currentInfo);
                    newEnterWarehouseBillInfo.BillNo = serialService.GetPrimaryNo(SystemModule.EnterWarehouse);
                    var prodsDeltaQuantity = _enterWarehouseInfoService.GetProdsDeltaQuantity(newEnterWarehouseBillInfo, false);
                    var warehouseInfos = _enterWarehouseInfoService.SaveWithCache(newEnterWarehouseBillInfo, prodsDeltaQuantity);

                    resultObj.EnterWarehouseBillInfo = newEnterWarehouseBillInfo;
                    resultObj.WarehouseInfos.AddRange(warehouseInfos);
                }

                List<ProdInfoOfCheckWarehouse> reduceList = currentInfo.ProdInfos.Where(r => r.ProfitLossQuantity < 0).ToList();
                if (reduceList.Any())
                {
                    var newOutWarehouseBillInfo = OutWarehouseBillInfo.Copy(currentInfo);
                    newOutWarehouseBillInfo.BillNo = serialService.GetPrimaryNo(SystemModule.OutWarehouse);
                    var prodsDeltaQuantity = _outWarehouseInfoService.GetProdsDeltaQuantity(newOutWarehouseBillInfo, false);
                    var warehouseInfos = _outWarehouseInfoService.SaveWithCache(newOutWarehouseBillInfo, prodsDeltaQuantity);

                    resultObj.OutWarehouseBillInfo = newOutWarehouseBillInfo;
                    resultObj.WarehouseInfos.AddRange(warehouseInfos);
                }

                // The check bill is saved last through SaveWithCache, so with a positive Id and
                // IsDeleted false it goes through UpdateCheckBillInfo and replaces its lines.
                SaveWithCache(currentInfo);

                unitOfWork.Complete();
                return resultObj;
            }
        }

        /// <summary>
        /// 级联删除
        /// </summary>
        /// <param name="currentInfo"></param>
        public CheckBillAffectObject DeleteCascadeWithCache(CheckWarehouseBillInfo currentInfo)
        {
            // The check bill is deleted at the end only if the caller has already set IsDeleted
            // and its Id is positive; otherwise SaveWithCache updates it, while the linked entry
            // and exit bills are deleted either way.
            CheckBillAffectObject resultObj=new CheckBillAffectObject();
            using (UnitOfWork unitOfWork = new UnitOfWork(UnitOfWorkOption.CommitOnExit))
            {

                // Only the first entry bill whose FK_CHECKWAREHOUSE_BILL_NO equals this bill's
                // BillNo is handled, and its lines are loaded before the deltas are computed.
                var oldEnterWarehouse = _enterWarehouseInfoService.GetListByCondition<EnterWarehouseBillInfo>("FK_CHECKWAREHOUSE_BILL_NO", currentInfo.BillNo)
                    .FirstOrDefault();
                if (oldEnterWarehouse != null)
                {
                   oldEnterWarehouse= _enterWarehouseInfoService.GetRelativeEntity(oldEnterWarehouse);
                    //标记为删除
                    oldEnterWarehouse.IsDeleted = true;
                    // The bill is flagged deleted first, then saved together with the deltas
                    // returned for the true flag.
                    var prodsDeltaQuantity = _enterWarehouseInfoService.GetProdsDeltaQuantity(oldEnterWarehouse,true);
                    var  warehouseInfoLogs=_enterWarehouseInfoService.SaveWithCache(oldEnterWarehouse, prodsDeltaQuantity);

                    resultObj.EnterWarehouseBillInfo = oldEnterWarehouse;
                    resultObj.WarehouseInfos.AddRange(warehouseInfoLogs);
                }

                // The exit bill is handled the same way, again taking only the first match.
                var oldOutwarehouse = _outWarehouseInfoService.GetListByCondition<OutWarehouseBillInfo>("FK_CHECKWAREHOUSE_BILL_NO", currentInfo.BillNo).FirstOrDefault();
                if (oldOutwarehouse != null)
                {
                    oldOutwarehouse = _outWarehouseInfoService.GetRelativeEntity(oldOutwarehouse);
                    //标记为删除
                    oldOutwarehouse.IsDeleted = true;
                    var prodsDeltaQuantity = _outWarehouseInfoService.GetProdsDeltaQuantity(oldOutwarehouse,true);
                    var warehouseInfoLogs2 = _outWarehouseInfoService.SaveWithCache(oldOutwarehouse, prodsDeltaQuantity);

                    resultObj.OutWarehouseBillInfo = oldOutwarehouse;
                    resultObj.WarehouseInfos.AddRange(warehouseInfoLogs2);
                }

                //删除盘点单

                SaveWithCache(currentInfo);

                unitOfWork.Complete();
                return resultObj;
            }
        }

        #endregion


        /// <summary>
        /// 判断盘点单是否已全部完成
        /// </summary>
        public bool IsAllBillsFinished()
        {
           return _billInfoRepository.IsAllBillsFinished();
        }

        /// <summary>
        /// 加载最新的盘点单
        /// </summary>
        public CheckWarehouseBillInfo GetLatestBillInfo()
        {
            return _billInfoRepository.GetLatestBillInfo();
        }

        public IEnumerable<CheckWarehouseBillInfo> GetAll(bool isJustPart = false)
        {

            // isJustPart selects the paged path, so true asks for page 0 sized by the configured
            // first-load count and false makes the unpaged request.
            return GetViewList(isJustPart, 0, 1000);
        }

        public int GetCount()
        {
            return GetRowCount(false);
        }
    }
}
