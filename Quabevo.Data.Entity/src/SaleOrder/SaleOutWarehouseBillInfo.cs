/*
 * Models an outbound bill tied to a sale order, with batch product lines. SaleBillNo comes from
 * the linked order's BillNo and is null while no order is linked. Because it is read-only, it is
 * written out under "billNo" but cannot take a value from incoming JSON. New returns a bill with a
 * fresh SupplierInfo, an empty observable line collection and an empty ProdNos.
 */
using System.Collections.Generic;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Data.Entity.Warehouse;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.SaleOrder
{
    public class SaleOutWarehouseBillInfo : BillInfoWithProd<BatchProdInfoOfOutWarehouse>
    {
        private SaleOrderBillInfo _fkSaleOrderBillInfo;

        [JsonProperty("billNo")]
        public string SaleBillNo
        {
            get
            {
                if (FkSaleOrderBillInfo == null)
                    return null;
                return FkSaleOrderBillInfo.BillNo;
            }
        }

        [JsonProperty("saleOrder")]
        public SaleOrderBillInfo FkSaleOrderBillInfo
        {
            set
            {
                _fkSaleOrderBillInfo = value;
                NotifyOfPropertyChange(() => FkSaleOrderBillInfo);
            }
            get { return _fkSaleOrderBillInfo; }
        }


        public static SaleOutWarehouseBillInfo New()
        {
            return new SaleOutWarehouseBillInfo
                       {
                           SupplierInfo = SupplierInfo.New(),
                           UIProdInfos = new List<BatchProdInfoOfOutWarehouse>().ToObservableCollection(),
                           ProdNos = string.Empty,
                       };
        }
    }
}
