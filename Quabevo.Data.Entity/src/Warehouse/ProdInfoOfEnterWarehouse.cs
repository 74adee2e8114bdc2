/*
 * Models a product line on an inbound warehouse bill and maps it to the
 * BILL_PROD_INFO_OF_ENTERWAREHOUSE table through DapperExtensions. The public Copy(ProdInfoOfBill)
 * checks the runtime type of a line taken from another bill and routes it to a private overload.
 * Each overload starts from the base class's generic Copy and then adjusts quantities for its
 * source: the outstanding purchase quantity, the actually received quantity, or the absolute
 * stocktake loss. The mapper class lists the persisted columns by hand.
 */
using System;
using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    /// 入库物品信息
    /// </summary>
    public class ProdInfoOfEnterWarehouse : ProdInfoOfBill
    {
        /// <summary>
        /// 自定义编号
        /// </summary>
        private string _fk_prod_no;

        /// <summary>
        /// Besides its own change, the setter raises a change for IsNew, so anything bound to IsNew
        /// is re-read whenever the product number changes.
        /// </summary>
        [JsonProperty("prodNo")]
        public override string UsingProdNo
        {
            get { return _fk_prod_no; }
            set
            {
                _fk_prod_no = value;
                NotifyOfPropertyChange(() => UsingProdNo);
                NotifyOfPropertyChange(() => IsNew);
            }
        }

        [JsonProperty("productCode")]
        public string ProductCode { get; set; }
        /// <summary>
        /// 采购收货数量
        /// </summary>
        private decimal? _receiverQuantity;

        [JsonProperty("quantityDelivered")]
        public virtual decimal? ReceiverQuantity
        {
            get { return _receiverQuantity; }
            set
            {
                _receiverQuantity = value;
                NotifyOfPropertyChange(() => ReceiverQuantity);
            }
        }

        /// <summary>
        /// 入库数量
        /// </summary>
        private decimal? _enterQuantity;

        [JsonProperty("enterQuantity")]
        public decimal? EnterQuantity
        {
            get { return _enterQuantity; }
            set
            {
                _enterQuantity = value;
                NotifyOfPropertyChange(() => EnterQuantity);
            }
        }

        /// <summary>
        /// 需入库数量
        ///  
        /// </summary>
        private decimal? _needEnterWarehouseQty;
        public decimal? NeedEnterWarehouseQty
        {
            get
            {
                // Outstanding quantity is ordered minus received, with nulls counted as 0 and
                // negatives clamped to 0. For example, 10 ordered and 4 received gives 6, and 12
                // received gives 0. The getter overwrites its backing field on every read and
                // raises no notification.
                var temp = (Quantity ?? 0) - (ReceiverQuantity ?? 0);
                _needEnterWarehouseQty = temp < 0 ? 0 : temp;
                return _needEnterWarehouseQty;
            }
        }
        /// <summary>
        /// 需入库数量(明细用)
        /// </summary>
        private decimal? _needEnterWarehouseQty4DetailView;
        public decimal? NeedEnterWarehouseQty4DetailView
        {
            get { return _needEnterWarehouseQty4DetailView; }
            set
            {
                _needEnterWarehouseQty4DetailView = value;
                NotifyOfPropertyChange(() => NeedEnterWarehouseQty4DetailView);
            }
        }

        public override string ToString()
        {
            return ProdName;
        }

        public static ProdInfoOfEnterWarehouse Copy(ProdInfo info)
        {
            return Copy<ProdInfoOfEnterWarehouse>(info);
        }

        public static ProdInfoOfEnterWarehouse Copy(ProdInfoOfBill info)
        {
            // Dispatches on the runtime type, and the `as` cast selects the matching private
            // overload. Any other ProdInfoOfBill subtype returns null, so callers must handle a
            // null line.
            if (info is ProdInfoOfEnterWarehouse) return Copy(info as ProdInfoOfEnterWarehouse);
            if (info is ProdInfoOfPurchaseOrder) return Copy(info as ProdInfoOfPurchaseOrder);
            if (info is ProdInfoOfOutWarehouse) return Copy(info as ProdInfoOfOutWarehouse);
            if (info is ProdInfoOfCheckWarehouse) return Copy(info as ProdInfoOfCheckWarehouse);
            if (info is ProdInfoOfReceiverBillInfo) return Copy(info as ProdInfoOfReceiverBillInfo);
            return null;
        }
        private static ProdInfoOfEnterWarehouse Copy(ProdInfoOfEnterWarehouse info)
        {
            return Copy<ProdInfoOfEnterWarehouse, ProdInfoOfEnterWarehouse>(info);
        }
        private static ProdInfoOfEnterWarehouse Copy(ProdInfoOfPurchaseOrder info)
        {
            // Remarks and Quantity are cleared, and the outstanding purchase quantity goes into
            // NeedEnterWarehouseQty4DetailView instead. For example, 100 ordered and 30 received
            // gives 70, and 120 received gives 0.
            var enterInfo = Copy<ProdInfoOfEnterWarehouse, ProdInfoOfPurchaseOrder>(info);
            enterInfo.Remarks = null;
            enterInfo.Quantity = null;
            var temp = (info.Quantity ?? 0) - (info.ReceiverQuantity ?? 0);
            enterInfo.NeedEnterWarehouseQty4DetailView = temp < 0 ? 0 : temp;
            return enterInfo;
        }
        private static ProdInfoOfEnterWarehouse Copy(ProdInfoOfReceiverBillInfo info)
        {
            var enterInfo = Copy<ProdInfoOfEnterWarehouse, ProdInfoOfReceiverBillInfo>(info);
            // Quantity becomes the actually received quantity, and the deduction amount carries
            // over.
            enterInfo.Quantity = info.ActualReceivedQuantity;
            enterInfo.DeductAmount = info.DeductAmount;
            return enterInfo;
        }
        private static ProdInfoOfEnterWarehouse Copy(ProdInfoOfOutWarehouse info)
        {
            return Copy<ProdInfoOfEnterWarehouse, ProdInfoOfOutWarehouse>(info);
        }
        private static ProdInfoOfEnterWarehouse Copy(ProdInfoOfCheckWarehouse info)
        {
            var enterInfo = Copy<ProdInfoOfEnterWarehouse, ProdInfoOfCheckWarehouse>(info);
            if (info.ProfitLossQuantity.HasValue)
            {
                // A stocktake difference becomes a positive quantity, so -5 becomes 5. When
                // ProfitLossQuantity is null, Quantity keeps whatever the generic copy produced.
                enterInfo.Quantity = Math.Abs(info.ProfitLossQuantity.Value);
            }
            if (enterInfo.UnitPrice != null && enterInfo.Quantity != null)
            {
                // Amount is recomputed from the final quantity without rounding, so 2.5 times 5
                // stores 12.5. If either value is null, the copied Amount is kept.
                enterInfo.Amount = enterInfo.UnitPrice.Value * enterInfo.Quantity.Value;
            }
            return enterInfo;
        }
    }

    /// <summary>
    /// Lists every persisted column explicitly and calls no AutoMap. ProductCode, ReceiverQuantity,
    /// EnterQuantity and both need-quantity properties therefore have no column here.
    /// </summary>
    public class CustomProdInfoOfEnterWarehouseMapper : ClassMapper<ProdInfoOfEnterWarehouse>
    {
        public CustomProdInfoOfEnterWarehouseMapper()
        {
            Table("BILL_PROD_INFO_OF_ENTERWAREHOUSE");

            // Id is an identity key, so its value is generated by the database.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            // The property name and the column name differ: UsingProdNo is stored in FK_PROD_NO.
            Map(f => f.UsingProdNo).Column("FK_PROD_NO");
            Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            Map(f => f.ProdName).Column("ProdName");
            Map(f => f.DescItem).Column("DescItem");
            Map(f => f.Unit).Column("Unit");
            Map(f => f.Quantity).Column("Quantity");
            Map(f => f.UnitPrice).Column("UnitPrice");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
        }
    }
}
