/*
 * Holds a warehouse entry bill whose product lines are ProdInfoOfEnterWarehouse items, optionally
 * linked to a purchase order. The linked order travels in JSON under order, and its bill number is
 * exposed read-only as orderBillNo.
 */
namespace Quabevo.Data.Entity.PurchaseOrder
{
    using Quabevo.Core.WPF.Common.Extensions;
    using Newtonsoft.Json;
    using System.Linq.Expressions;

    public class PurchaseEnterWarehouseBillInfo : BillInfoWithProd<Warehouse.ProdInfoOfEnterWarehouse>
    {
        private PurchaseOrderBillInfo _fkPurchaseOrderBillInfo;

        [JsonProperty("orderBillNo")]
        public string OrderBillNo
        {
            get
            {
                // With no order linked, the bill number is null rather than an empty string.
                if (this.FkPurchaseOrderBillInfo == null)
                {
                    return null;
                }
                return this.FkPurchaseOrderBillInfo.BillNo;
            }
        }

        [JsonProperty("order")]
        public PurchaseOrderBillInfo FkPurchaseOrderBillInfo
        {
            get
            {
                return this._fkPurchaseOrderBillInfo;
            }
            set
            {
                this._fkPurchaseOrderBillInfo = value;
                base.NotifyOfPropertyChange<PurchaseOrderBillInfo>(() => this.FkPurchaseOrderBillInfo);
            }
        }

        public static PurchaseEnterWarehouseBillInfo New()
        {
            // Gives an empty supplier, an empty line collection and an empty ProdNos string, with
            // no order linked.
            return new PurchaseEnterWarehouseBillInfo { SupplierInfo = SupplierInfo.New(), UIProdInfos = (new System.Collections.Generic.List<Warehouse.ProdInfoOfEnterWarehouse>()).ToObservableCollection<Warehouse.ProdInfoOfEnterWarehouse>(), ProdNos = string.Empty };
        }
    }
}
