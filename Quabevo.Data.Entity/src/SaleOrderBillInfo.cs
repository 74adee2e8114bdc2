/*
 * Models a sale order as a bindable bill with product lines. Most setters store a backing field
 * and raise a change notification. Status texts, the address text, the delivery flags and the
 * interchange icon are computed on each read from stored values. New builds an editable order with
 * the current date and an empty line collection. Copy clones a source order through New and
 * ProdInfoOfSaleOrder.Copy, and AddProdInfo appends a line while keeping the comma-joined ProdNos
 * string in step with UIProdInfos. The one-argument constructor instead creates a light order that
 * points back at another order through FK_BILL_NO and FkSaleOrderBillInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.SaleOrder;
using Quabevo.Data.Entity.Warehouse;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class SaleOrderBillInfo : BillInfoWithProd<ProdInfoOfSaleOrder>, ICacheEntity
    {
        private string _fk_bill_no;

        private SaleOrderBillInfo _fkSaleOrderBillInfo;

        private DateTime? _saleorderdate;

        private DateTime? _deliverydeadlinedate;

        private decimal? _receiverQuantity;

        private decimal? _quantity;

        private decimal _payAmount;
        private decimal _invoiceAmount;

        private string _deliveryaddress;
        private string _deliveryprovincecode;
        private string _deliveryprovincetext;
        private string _deliverycitycode;

        private string _deliverycitytext;

        private string _receiverDetailAddress;
        private IList<OutWarehouseBillInfo> _outWarehouseBillInfos;

        private int _interchangeStatus;

        private bool _hasWarePaymentInvoiceBusinessFlag;

        /// <summary>
        /// 用于销售收款
        /// </summary>
        /// <param name="orderBill"></param>
        public SaleOrderBillInfo(SaleOrderBillInfo orderBill)
        {
            // The source order must not be null. Only the supplier name, the source's BillNo as
            // FK_BILL_NO and a reference to the source are set; unlike New, no UIProdInfos or
            // SaleOrderDate is assigned here.
            SupplierName = orderBill.SupplierName;
            FK_BILL_NO = orderBill.BillNo;
            // The whole source object is kept, so later reads through FkSaleOrderBillInfo see the
            // source's current state rather than a snapshot.
            FkSaleOrderBillInfo = orderBill;
        }


        /// <summary>
        /// Assigns nothing itself, so callers that need a date, supplier and line collection go
        /// through New.
        /// </summary>
        public SaleOrderBillInfo()
        {
        }

        /// <summary>
        /// Holds the linked order's bill number as text; the one-argument constructor fills it from
        /// the source's BillNo.
        /// </summary>
        [JsonProperty("fkBillNo")]
        public string FK_BILL_NO
        {
            get { return _fk_bill_no; }
            set
            {
                _fk_bill_no = value;
                NotifyOfPropertyChange(() => FK_BILL_NO);
            }
        }

        public SaleOrderBillInfo FkSaleOrderBillInfo
        {
            set
            {
                _fkSaleOrderBillInfo = value;
                NotifyOfPropertyChange(() => FkSaleOrderBillInfo);
            }
            get { return _fkSaleOrderBillInfo; }
        }


        /// <summary>
        /// 临时添加，销售订单对应的出库单对象只有订单编号
        /// </summary>
        [JsonProperty("saleOrderDate")]
        public DateTime? SaleOrderDate
        {
            get { return _saleorderdate; }
            set
            {
                _saleorderdate = value;
                NotifyOfPropertyChange(() => SaleOrderDate);
            }
        }

        [JsonProperty("deliverydeadlinedate")]
        public DateTime? DeliveryDeadlineDate
        {
            get { return _deliverydeadlinedate; }
            set
            {
                _deliverydeadlinedate = value;
                NotifyOfPropertyChange(() => DeliveryDeadlineDate);
            }
        }

        /// <summary>
        /// 当前的销售订单的状态，是否完成
        /// </summary>
        public virtual string ProdStatus
        {
            // A State of 0 reads as not completed, and every other value, negatives included,
            // reads as completed. The text comes from LanguageReader keys and is recomputed on
            // each read.
            get { return State == 0 ? LanguageReader.GetValue("NoCompleted") : LanguageReader.GetValue("Completed"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remarks")]
        public override string Remarks
        {
            get { return base.Remarks; }
            set
            {
                // Turns the literal two-character escapes backslash-r and backslash-n into a real
                // carriage return and line feed, so text with visible escapes between two words
                // becomes two lines. Null and empty values pass through unchanged, and the base
                // property holds the stored text.
                base.Remarks = !string.IsNullOrEmpty(value) ? value.Replace("\\r\\n", "\r\n") : value;
                NotifyOfPropertyChange(() => Remarks);
            }
        }

        /// <summary>
        /// These five overrides are plain auto-properties that only attach JSON names; unlike most
        /// setters here, they raise no change notification.
        /// </summary>
        [JsonProperty("propValue1")]
        public override string PropValue1 { get; set; }

        [JsonProperty("propValue2")]
        public override string PropValue2 { get; set; }

        [JsonProperty("propValue3")]
        public override string PropValue3 { get; set; }

        [JsonProperty("propValue4")]
        public override string PropValue4 { get; set; }

        [JsonProperty("propValue5")]
        public override string PropValue5 { get; set; }

        public string PayStatus
        {
            // Only a PayStateTag of exactly 1 reads as paid; null, 0 or any other value gives the
            // not-completed text. PayAmount plays no part in it.
            get { return PayStateTag == 1 ? LanguageReader.GetValue("CompletedPayment") : 
                LanguageReader.GetValue("NoCompletedPayment"); }
        }

        public string InvoiceStatus
        {
            get
            {
                // Same rule as PayStatus, applied to InvoiceStateTag: 1 is complete, and null or
                // anything else is not. InvoiceAmount is not consulted.
                return InvoiceStateTag == 1
                           ? LanguageReader.GetValue("CompletedMakeInvoice"):LanguageReader.GetValue("NoCompletedMakeInvoice");
            }
        }

        /// <summary>
        /// 开票状态
        /// </summary>
        [JsonProperty("invoiceState")]
        public virtual int? InvoiceStateTag { get; set; }

        /// <summary>
        /// 付款状态
        /// </summary>
        [JsonProperty("payState")]
        public virtual int? PayStateTag { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        [JsonProperty("state")]
        public virtual int State { get; set; }

        /// <summary>
        /// 订单产品的编码
        /// </summary>
        public string ProdCustomNo { get; set; }

        /// <summary>
        /// 订单的产品名称
        /// </summary>
        public string ProdName { get; set; }

        /// <summary>
        /// 该订单的累计发货数量
        /// </summary>
        public virtual decimal? ReceiverQuantity
        {
            // An order-level figure separate from each line's ReceiverQuantity.
            // IsAllProdDeliveried sums the lines and never reads this value.
            get { return _receiverQuantity; }
            set
            {
                _receiverQuantity = value;
                NotifyOfPropertyChange(() => ReceiverQuantity);;
            }
        }

        /// <summary>
        /// 当该订单的中多个产品，需要 产品的数量总和，所有产品的数量统一为一个单位
        /// </summary>
        public decimal? Quantity
        {
            // An order-level quantity that holds whatever is assigned; nothing in this class
            // derives it from the lines.
            get { return _quantity; }
            set
            {
                _quantity = value;
                NotifyOfPropertyChange(() => Quantity);
            }
        }

        /// <summary>
        /// 订单该产品的所有金额（单数*数量）之和。
        /// 该属性作为合计栏。用于计算订单的总金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 该订单是否全部发货了，所有产品的数量是否全部
        /// </summary>
        [JsonIgnore]
        public bool IsAllProdDeliveried
        {
            get
            {
                // True only when something was delivered and no line has an outstanding amount. A
                // line counts as outstanding when its quantity is set and larger than its received
                // quantity, a missing one counting as 0. Example: lines 5/5 and 3/3 give true; 5/2
                // and 5/5 with 3/none give false; with nothing received the result is false. The
                // flag named isFullDelivery actually marks an outstanding line. UIProdInfos must
                // not be null here.
                decimal receiverQuantityCount = 0;
                var isFullDelivery = false;
                foreach (var prod in UIProdInfos)
                {
                    receiverQuantityCount += (prod.ReceiverQuantity ?? 0);
                    // A line received beyond its quantity, such as 5 ordered and 7 received, is
                    // not outstanding and still adds 7 to the running total.
                    if ((prod.Quantity ?? 0) > (prod.ReceiverQuantity ?? 0) && prod.Quantity != null)
                    {
                        isFullDelivery = true;
                    }
                }
                return receiverQuantityCount > 0 && !isFullDelivery;
            }
        }


        /// <summary>
        /// 该订单是否配送过
        /// </summary>
        public virtual bool DeliveryCompleted
        {
            get
            {
                // True when UIProdInfos exists and its first element is non-null, so any order
                // with at least one line counts, whatever its received quantities. An empty or
                // null collection gives false.
                return UIProdInfos != null && UIProdInfos.FirstOrDefault()!=null;
            }
        }

        /// <summary>
        /// 查看关联外部单据中使用
        /// </summary>
        public override decimal BillType { get { return 10; } }

        /// <summary>
        ///  已收款金额
        /// </summary>
        public decimal PayAmount
        {
            // The paid amount is stored as given; PayStatus reads PayStateTag, not this figure.
            get { return _payAmount; }
            set
            {
                _payAmount = value;
                NotifyOfPropertyChange(() => PayAmount);
            }
        }

        /// <summary>
        ///  开票金额
        /// </summary>
        public decimal InvoiceAmount
        {
            // Stored as given; InvoiceStatus likewise ignores this amount.
            get { return _invoiceAmount; }
            set
            {
                _invoiceAmount = value;
                NotifyOfPropertyChange(() => InvoiceAmount);
            }
        }

        /// <summary>
        /// 送货地址
        /// </summary>
        [JsonProperty("deliveryAddress")]
        public string DeliveryAddress
        {
            get { return _deliveryaddress; }
            set
            {
                _deliveryaddress = value;
                NotifyOfPropertyChange(() => DeliveryAddress);
            }
        }

        /// <summary>
        /// 送货地址-省代码
        /// </summary>
        [JsonProperty("deliveryProvinceCode")]
        public string DeliveryProvinceCode
        {
            get { return _deliveryprovincecode; }
            set
            {
                _deliveryprovincecode = value;
                NotifyOfPropertyChange(() => DeliveryProvinceCode);
            }
        }

        /// <summary>
        /// 送货地址-省描述
        /// </summary>
        [JsonProperty("deliveryProvinceText")]
        public string DeliveryProvinceText
        {
            get { return _deliveryprovincetext; }
            set
            {
                _deliveryprovincetext = value;
                NotifyOfPropertyChange(() => DeliveryProvinceText);
            }
        }

        /// <summary>
        /// 送货地区-市代码
        /// </summary>
        [JsonProperty("deliveryCityCode")]
        public string DeliveryCityCode
        {
            get { return _deliverycitycode; }
            set
            {
                _deliverycitycode = value;
                NotifyOfPropertyChange(() => DeliveryCityCode);
            }
        }

        /// <summary>
        /// 送货地区-市描述
        /// </summary>
        [JsonProperty("deliveryCityText")]
        public string DeliveryCityText
        {
            get { return _deliverycitytext; }
            set
            {
                _deliverycitytext = value;
                NotifyOfPropertyChange(() => DeliveryCityText);
            }
        }

        /// <summary>
        /// 收货人地址
        /// </summary>
        public string ReceiverDetailAddress
        {
            get { return _receiverDetailAddress; }
            set
            {
                _receiverDetailAddress = value;
                NotifyOfPropertyChange(() => ReceiverDetailAddress);
            }
        }

        public string FormatAddressText
        {
            get
            {
                // A non-empty ReceiverDetailAddress, as judged by IsNotNullOrEmpty, wins outright.
                // Otherwise the text is built from the province, city and street parts.
                if (ReceiverDetailAddress.IsNotNullOrEmpty()) return ReceiverDetailAddress;
                // Matching province and city texts print once: with both P and street A the result
                // is "P A", while differing P and C give "P C A". The equality check needs a
                // non-null province text, so a null province never takes the short form.
                var provinceCityIsSame = DeliveryProvinceText != null && DeliveryProvinceText.Equals(DeliveryCityText);
                // Only the three-part form is trimmed, so null parts there lose their outer
                // spaces, and all null gives an empty string. The two-part form keeps a trailing
                // space when DeliveryAddress is null, since string.Format renders null as empty.
                return provinceCityIsSame
                           ? string.Format("{0} {1}", DeliveryProvinceText, DeliveryAddress)
                           : string.Format("{0} {1} {2}", DeliveryProvinceText, DeliveryCityText, DeliveryAddress).
                                 Trim();
            }
        }

        /// <summary>
        /// 出库单据对象列表
        /// </summary>
        public virtual IList<OutWarehouseBillInfo> OutWarehouseBillInfos
        {
            set
            {
                // The list is stored as the reference passed in, so changes the caller makes to it
                // later show up here.
                _outWarehouseBillInfos = value;
                NotifyOfPropertyChange(() => OutWarehouseBillInfos);
            }
            get { return _outWarehouseBillInfos; }
        }

        public static SaleOrderBillInfo New()
        {
            // Both AddProdInfo and IsAllProdDeliveried read UIProdInfos directly, so the empty
            // collection and empty ProdNos set here are what let a fresh order accept and evaluate
            // lines. SaleOrderDate is the local current time.
            var saleOrderBillInfo = new SaleOrderBillInfo
                                        {
                                            SaleOrderDate = DateTime.Now,
                                            SupplierInfo = SupplierInfo.New(),
                                            UIProdInfos = new ObservableCollection<ProdInfoOfSaleOrder>(),
                                            ProdNos = string.Empty
                                        };
            return saleOrderBillInfo;
        }


        /// <summary>
        /// 用于销售订单的复制功能
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static SaleOrderBillInfo Copy(SaleOrderBillInfo info)
        {
            // The source must not be null. Because the copy is built on New, it gets the current
            // date and a fresh SupplierInfo instead of the source's.
            var newBill = New();

            newBill.FK_CUSTOMER_NO = info.FK_CUSTOMER_NO;
            newBill.CustomerName = info.CustomerName;
            newBill.CustomerContacterName = info.CustomerContacterName;
            newBill.CustomerTelNo = info.CustomerTelNo;
            newBill.CustomerInfo = info.CustomerInfo;

            //地址列表复制
            newBill.DeliveryProvinceCode = info.DeliveryProvinceCode;
            newBill.DeliveryProvinceText = info.DeliveryProvinceText;

            newBill.DeliveryCityText = info.DeliveryCityText;
            newBill.DeliveryCityCode = info.DeliveryCityCode;

            newBill.DeliveryAddress = info.DeliveryAddress;


            newBill.ReceiverDetailAddress = info.ReceiverDetailAddress;

            //对列表框的列绑定对象的赋值
            newBill.ProjectName = info.ProjectName;
            // Only PropValue1 to PropValue3 are carried over. PropValue4, PropValue5, State, the
            // pay and invoice figures, DeliveryDeadlineDate and BillNo are not assigned, so they
            // keep what New gives.
            newBill.PropValue1 = info.PropValue1;
            newBill.PropValue2 = info.PropValue2;
            newBill.PropValue3 = info.PropValue3;
            // Going through the Remarks setter applies the escape conversion again; text that
            // already holds real line breaks is left unchanged by it.
            newBill.Remarks = info.Remarks;

            // AggregateAmount is taken from the source as a stored figure; nothing here recomputes
            // it from the copied lines.
            newBill.AggregateAmount = info.AggregateAmount;

            //产品数据的复制
            if (info.UIProdInfos != null)
            {
                // Each line goes through ProdInfoOfSaleOrder.Copy into a new collection, so adding
                // or removing lines on the copy leaves the source's collection untouched. With no
                // source lines, the copy keeps New's empty collection and empty ProdNos.
                newBill.UIProdInfos =
                    new ObservableCollection<ProdInfoOfSaleOrder>(
                        info.UIProdInfos.Select(ProdInfoOfSaleOrder.Copy));
                // ProdNos is copied only together with the lines, so the string and the collection
                // stay in step.
                newBill.ProdNos = info.ProdNos;
            }

            return newBill;
        }

        public override void AddProdInfo(ProdInfo prodInfo)
        {
            // A null line is ignored, leaving both ProdNos and UIProdInfos unchanged.
            if (prodInfo == null)
                return;
            // ProdNos is a comma-joined list in insertion order: empty then A gives "A", and then
            // B gives "A,B". Adding A again gives "A,B,A" and a second line, since duplicates are
            // not checked.
            if (!String.IsNullOrEmpty(ProdNos))
            {
                ProdNos += ("," + prodInfo.UsingProdNo);
            }
            else
            {
                ProdNos = prodInfo.UsingProdNo;
            }

            // The collection receives the result of ProdInfoOfSaleOrder.Copy rather than prodInfo
            // itself. UIProdInfos must already exist, as New ensures; a null collection throws
            // here after ProdNos has already changed.
            UIProdInfos.Add(ProdInfoOfSaleOrder.Copy(prodInfo));
        }

        /// <summary>
        /// 消除数据的关联关系
        /// </summary>
        public override void ResetObservableCollection()
        {
           
        }

        /// <summary>
        /// 是否删除
        /// </summary>
        [JsonProperty("isDeleted")]
        public bool? IsDeleted { set;get; }

        /// <summary>
        /// 订单互换情况 0 未互换 1 商家付款和发货给，但是没有确认收货 2 商家付款和发货给，但确认收货 3 没有付款，发起特惠购物
        /// </summary>
        [JsonProperty("interchangeStatus")]
        public int InterchangeStatus
        {
            set
            {
                _interchangeStatus = value;
                NotifyOfPropertyChange(() => InterchangeStatus);

            }
            get { return _interchangeStatus; }
        }

        /// <summary>
        /// 订单的互换状况
        /// </summary>
        public string InterchangeStatusIcon
        {
            get
            {
                // Values 1, 2 and 3 each map to a pack URI of an image in a theme assembly, while
                // 0 and any other value give an empty string. The value is recomputed on read,
                // because the InterchangeStatus setter notifies only itself.
                switch (InterchangeStatus)
                {
                    case 1 :
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Icons/OrderOnline/noReceive.png";
                    case 2:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Icons/OrderOnline/haveReceive.png";
                    case 3:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Icons/OrderOnline/haveCancel.png";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// 是否关联了收付款票据
        /// </summary>
        [JsonProperty("hasWarePaymentInvoiceBusinessFlag")]
        public bool HasWarePaymentInvoiceBusinessFlag
        {
            get { return _hasWarePaymentInvoiceBusinessFlag; }
            set
            {
                _hasWarePaymentInvoiceBusinessFlag = value;
                NotifyOfPropertyChange(() => HasWarePaymentInvoiceBusinessFlag);
            }
        }

        /// <summary>
        /// 日志操作
        /// </summary>
        [JsonProperty("interchangeRecords")]
        public IList<OrderLogInfo> OrderLogInfos { get; set; }
    }
}
