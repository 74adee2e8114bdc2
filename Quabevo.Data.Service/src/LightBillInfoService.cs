/*
 * Builds the list of bills linked to a given bill through a light bill info repository.
 * GetAllBills first resolves the top bill of the chain through GetTopBills, which picks a
 * repository lookup by the bill's runtime type. It then fetches that top bill's children through
 * GetSubBills, which picks a lookup by the top bill's numeric BillType. The remaining public
 * methods pass purchase-order and sale-order lookups straight to the repository.
 */
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Service.Interface;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Core.Common;

namespace Quabevo.Data.Service
{
    public class LightBillInfoService : ILightBillInfoService
    {
        /// <summary>
        /// Set once in the constructor; every lookup in this class goes through it.
        /// </summary>
        private  ILightBillInfoRepository lightBillInfoRepository;

        public LightBillInfoService(ILightBillInfoRepository  _lightBillInfoRepository)
        {
            lightBillInfoRepository = _lightBillInfoRepository;
        }
       

        public List<LightBillInfo> GetAllBills(BillInfo billInfo)
        {
            // The top bill is re-created with pBillNO set to null so it is the root of the
            // returned chain, whatever parent the repository gave it.
            List<LightBillInfo> list = new List<LightBillInfo>();
            //查找顶级单据 即文件
            LightBillInfo billInfoTop = GetTopBills(billInfo);
            //加入list
            list.Add(new LightBillInfo { BillNo = billInfoTop.BillNo, BillType = billInfoTop.BillType, pBillNO = null, IsDemo = billInfoTop.IsDemo });

            //查找下级单据
            IEnumerable<LightBillInfo> billInfoSubs = GetSubBills(billInfoTop);
            // GetSubBills returns null for BillTypes that have no child lookup, and then only the
            // top bill is kept.
            if (billInfoSubs != null)
                list.AddRange(billInfoSubs);

            //billNo可能为null


            return list.Where(tr => !string.IsNullOrEmpty(tr.BillNo)).OrderBy(tr => tr.BillType).ToList();


        }
        private LightBillInfo GetTopBills(LightBillInfo billInfo)
        {

            // Check-warehouse and purchase-order bills return the repository result directly,
            // without the fallback used below.
            if (billInfo is CheckWarehouseBillInfo)
            {
                return lightBillInfoRepository.GetCheckBillself(billInfo.BillNo);
            }
            else if (billInfo is PurchaseOrderBillInfo)
            {
                return lightBillInfoRepository.GetPurchaseOrderTop(billInfo.BillNo);
            }
            LightBillInfo query = null;

            if (billInfo is EnterWarehouseBillInfo)
            {
                query = lightBillInfoRepository.GetEnterWarehouseTop(billInfo.BillNo);
            }
            if (billInfo is OutWarehouseBillInfo)
            {
                query = lightBillInfoRepository.GetOutWarehouseTop(billInfo.BillNo);
            }
            // When no enter or out warehouse top is found, or the type matches none of these
            // checks, the bill itself stands as the top with no parent.
            return query != null ? query : new LightBillInfo() { BillNo = billInfo.BillNo, BillType = billInfo.BillType, pBillNO = null };
        }

        private IEnumerable<LightBillInfo> GetSubBills(LightBillInfo billInfo)
        {
            // BillType is compared as a number, including the fractional 7.5 for check-warehouse
            // bills; any other value falls through to null.
            if (billInfo.BillType == 1)
            {
                return lightBillInfoRepository.GetPurchaseRequisitionSub(billInfo.BillNo);
            }
            else if (billInfo.BillType == 2)
            {
                //获取询价单的下级
                return lightBillInfoRepository.GetInquireSub(billInfo.BillNo);
            }

            else if (billInfo.BillType == 3)
            {
                return lightBillInfoRepository.GetQuoteSub(billInfo.BillNo);
            }
            else if (billInfo.BillType == 4)
            {
                //查找采购单的下级单据，有入库单，发票，付款单
                return lightBillInfoRepository.GetPurchaseOrderSub(billInfo.BillNo);
            }
            else if (billInfo.BillType == 5)
            {
                return lightBillInfoRepository.GetReceiverBillSub(billInfo.BillNo);
            }
            else if (billInfo.BillType == 7.5m)
            {
                return lightBillInfoRepository.GetCheckWarehouseSub(billInfo.BillNo);
            }
            else

                return null;
        }

        public List<LightBillInfo> GetAllSubBillByPurchaseOrder(string PurchaseOrderbillNo)
        {

            return lightBillInfoRepository.GetPurchaseOrderSub(PurchaseOrderbillNo);
        }

        //获取所有销售订单下的下游单据
        public List<LightBillInfo> GetAllSubBillBySaleOrder(string billNo)
        {
            return lightBillInfoRepository.GetSaleOrderSub(billNo);
        }

        public LightBillInfo GetPurchaseOrderTop(string PurchaseOrderbillNo)
        {
            return lightBillInfoRepository.GetPurchaseOrderTop(PurchaseOrderbillNo);
        }


    }


}
