/*
 * Models one product line of an outbound warehouse bill as a bindable object whose settable fields
 * raise change notifications. NeedOutWarehouseQty derives the outstanding amount from Quantity and
 * ReceiverQuantity. The static Copy overloads turn lines from other bill kinds into outbound
 * lines. The overload is chosen by the argument's static type, and each source type gets its own
 * adjustments to remarks, quantity and amount.
 */
using System;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity.Warehouse;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class ProdInfoOfOutWarehouse : ProdInfoOfBill
    {
        private string _fk_prod_no;

        private decimal? _receiverQuantity;

        private decimal? _outQuantity;
        private SelectorContent _avgEnterPrice;
        private SelectorContent _avgEnterPriceWithOrigin;
        private SelectorContent _newestOutPrice;
        private SelectorContent _referencePrice;
        private decimal? _needOutWarehouseQty4DetailView;
        private decimal? _needOutWarehouseQty;

        [JsonProperty("prodNo")]
        public override string UsingProdNo
        {
            get { return _fk_prod_no; }
            set
            {
                // Setting the product number also raises IsNew, so bindings on IsNew read it again
                // whenever the number changes.
                _fk_prod_no = value;
                NotifyOfPropertyChange(() => UsingProdNo);
                NotifyOfPropertyChange(() => IsNew);
            }
        }

        [JsonProperty("receiverQuantity")]
        public virtual decimal? ReceiverQuantity
        {
            get { return _receiverQuantity; }
            set
            {
                _receiverQuantity = value;
                NotifyOfPropertyChange(() => ReceiverQuantity);
            }
        }

        [JsonProperty("outQuantity")]
        public decimal? OutQuantity
        {
            get { return _outQuantity; }
            set
            {
                _outQuantity = value;
                NotifyOfPropertyChange(() => OutQuantity);
            }
        }

        /// <summary>
        /// 平均进价
        /// </summary>
        public SelectorContent AvgEnterPrice
        {
            set
            {
                _avgEnterPrice = value;
                NotifyOfPropertyChange(() => AvgEnterPrice);
            }
            get { return _avgEnterPrice; }
        }

        /// <summary>
        /// 平均进价(含归属信息)
        /// </summary>
        public SelectorContent AvgEnterPriceWithOrigin
        {
            get { return _avgEnterPriceWithOrigin; }
            set
            {
                _avgEnterPriceWithOrigin = value;
                NotifyOfPropertyChange(() => AvgEnterPriceWithOrigin);
            }
        }

        /// <summary>
        /// 最近出价
        /// </summary>
        public SelectorContent NewestOutPrice
        {
            set
            {
                _newestOutPrice = value;
                NotifyOfPropertyChange(() => NewestOutPrice);
            }
            get { return _newestOutPrice; }
        }

        /// <summary>
        /// 上次采购价
        /// </summary>
        public SelectorContent ReferencePrice
        {
            set
            {
                _referencePrice = value;
                NotifyOfPropertyChange(() => ReferencePrice);
            }
            get { return _referencePrice; }
        }


        /// <summary>
        /// 存储的详情出库数
        /// 详情页面需要用到这个东西
        /// </summary>
        public decimal? NeedOutWarehouseQty4DetailView
        {
            get { return _needOutWarehouseQty4DetailView; }
            set
            {
                _needOutWarehouseQty4DetailView = value;
                NotifyOfPropertyChange(() => NeedOutWarehouseQty4DetailView);
            }
        }

        /// <summary>
        /// 获取需要出库的数量
        /// 计算该值必须只能依赖 申请数、接收数 两个属性。不能使用已出库数，因为出库子表中的出库数会根据需要出库的数量进行调整
        /// </summary>
        public decimal? NeedOutWarehouseQty
        {
            get
            {
                // Nulls count as 0 and negatives clamp to 0: ordered 10 and received 4 gives 6,
                // ordered 3 and received 5 gives 0, and both null gives 0. The result is never
                // null.
                var remaining = (Quantity??0) - (ReceiverQuantity??0);
                // The backing field is rewritten on every read and only caches the last result;
                // the property has no setter.
                _needOutWarehouseQty = remaining<0?0:remaining;

                return _needOutWarehouseQty;
            }
        }

        public override string ToString()
        {
            // Default text rendering of the line, such as in a list control without a template,
            // shows ProdName.
            return ProdName;
        }

        public static ProdInfoOfOutWarehouse Copy(ProdInfo info)
        {
            // A field copy with no adjustments, reached when the argument's static type is
            // ProdInfo or has no more specific overload.
            return Copy<ProdInfoOfOutWarehouse>(info);
        }

        public static ProdInfoOfOutWarehouse Copy(ProdInfoOfOutWarehouse info)
        {
            return Copy<ProdInfoOfOutWarehouse, ProdInfoOfOutWarehouse>(info);
        }

        public static ProdInfoOfOutWarehouse Copy(ProdInfoOfEnterWarehouse info)
        {
            // The same field copy as the generic form, after which remarks from the inbound line
            // are cleared so they do not carry onto the outbound line.
            var result = Copy<ProdInfoOfOutWarehouse, ProdInfoOfEnterWarehouse>(info);
            result.Remarks = null;
            return result;
        }

        public static ProdInfoOfOutWarehouse Copy(ProdInfoOfSaleOrder info)
        {
            var result = Copy<ProdInfoOfOutWarehouse, ProdInfoOfSaleOrder>(info);
            result.Remarks = null;
            // With Quantity cleared, NeedOutWarehouseQty on the result reads 0 unless
            // ReceiverQuantity is negative, so the order's outstanding amount survives only in
            // NeedOutWarehouseQty4DetailView.
            result.Quantity = null;
            // The outstanding amount of the order line, clamped at 0: ordered 10 and received 4
            // stores 6, and ordered 3 and received 5 stores 0.
            var count = (info.Quantity ?? 0) - (info.ReceiverQuantity ?? 0);
            result.NeedOutWarehouseQty4DetailView = count < 0 ? 0 : count;
            return result;
        }

        /// <summary>
        /// 将盘点单转换为出库单
        /// </summary>
        public static ProdInfoOfOutWarehouse Copy(ProdInfoOfCheckWarehouse info)
        {
            var result = Copy<ProdInfoOfOutWarehouse, ProdInfoOfCheckWarehouse>(info);
            // Stocktake differences become positive outbound quantities, so a ProfitLossQuantity
            // of -3 or 3 both give 3. With no difference, the copied Quantity stays.
            if (info.ProfitLossQuantity != null)
            {
                result.Quantity = Math.Abs(info.ProfitLossQuantity.Value);
            }
            // Amount is recomputed only when price and quantity are both present, for example 2.5
            // times 3 gives 7.5; otherwise the copied Amount stays.
            if (result.UnitPrice != null && result.Quantity != null)
            {
                result.Amount = result.UnitPrice.Value*result.Quantity.Value;
            }
            return result;
        }
    }
}
