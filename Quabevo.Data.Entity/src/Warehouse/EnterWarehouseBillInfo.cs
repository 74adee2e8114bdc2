/*
 * Holds one warehouse receipt bill, whose properties raise change notifications for bound views
 * and carry JSON names for the web service. The static New and Copy factories build a bill from
 * scratch, from another receipt, or from a purchase order, receiver bill, check bill or
 * purchase-receipt bill. Each factory starts from New(), so UIProdInfos always exists before any
 * lines are added. AddProdInfoWithReturn keeps the comma-separated ProdNos list and the
 * UIProdInfos collection in step. ClearProperty drops the supplier, customer and other-party
 * fields that do not apply to the current EnterType.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.PurchaseOrder;
using Quabevo.Data.Entity.SaleOrder;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public partial class EnterWarehouseBillInfo : BillInfoWithProd<ProdInfoOfEnterWarehouse>, ICacheEntity
    {
        /// <summary>
        /// Nullable, so a payload without "isDeleted" leaves it null rather than false;
        /// EnterWarehouseMapper also maps it to the IsDeleted column.
        /// </summary>
        [JsonProperty("isDeleted")]
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// The bill-type code is fixed at 8 for every receipt, whatever its EnterType.
        /// </summary>
        public override decimal BillType
        {
            get { return 8M; }
        }

        /// <summary>
        /// True only for OutSourceEnter, ProductionReturnEnter and SubcontractingReturnEnter; every
        /// other EnterType gives false.
        /// </summary>
        public bool IsWebBillType
        {
            get { return EnterType == EnterType.OutSourceEnter || EnterType == EnterType.ProductionReturnEnter || EnterType == EnterType.SubcontractingReturnEnter; }
        }

        #region Property 入库单属性

        private DateTime? _enterDate;
        private EnterType _enterType;
        private string _fKCheckwarehouseBillNO;
        private string _fKOutwharehouseBillNO;
        private string _otherEnterWarehouseContacterName;
        private string _otherEnterWarehouseName;
        /// <summary>
        /// Set only by the purchase-order Copy overload and read back through SuperiorInfo;
        /// EnterWarehouseMapper has no column for it.
        /// </summary>
        private LightBillInfo _purchaseOrderBillInfo;
        private string _storeRoom;
        private string _fKPurchaseOrderBillNO;
        private string _customerNo;

        [JsonProperty("enterType")]
        public virtual EnterType EnterType
        {
            get { return _enterType; }
            // The setter also notifies EnterTypeChs because that text is derived from _enterType;
            // without it, bound labels would keep showing the old type name.
            set
            {
                _enterType = value;
                NotifyOfPropertyChange(() => EnterType);
                NotifyOfPropertyChange(() => EnterTypeChs);
            }
        }

        public virtual string EnterTypeChs
        {
            get
            {
                // Each listed type returns its own localized name, and any other enum value falls
                // back to the OtherEnter name, so the getter never returns null on its own
                // account.
                switch (_enterType)
                {
                    case EnterType.PurchaseEnter:
                        return EnterTypeName.GetValue(EnterType.PurchaseEnter);
                    case EnterType.OtherEnter:
                        return EnterTypeName.GetValue(EnterType.OtherEnter);
                    case EnterType.CheckEnter:
                        return EnterTypeName.GetValue(EnterType.CheckEnter);
                    case EnterType.SaleEnter:
                        return EnterTypeName.GetValue(EnterType.SaleEnter);
                    case EnterType.AllocateEnter:
                        return EnterTypeName.GetValue(EnterType.AllocateEnter);
                    case EnterType.ProduceEnter:
                        return EnterTypeName.GetValue(EnterType.ProduceEnter);
                    case EnterType.OutSourceEnter:
                        return EnterTypeName.GetValue(EnterType.OutSourceEnter);
                    case EnterType.ProductionReturnEnter:
                        return EnterTypeName.GetValue(EnterType.ProductionReturnEnter);
                    case EnterType.SubcontractingReturnEnter:
                        return EnterTypeName.GetValue(EnterType.SubcontractingReturnEnter);
                    default:
                        return EnterTypeName.GetValue(EnterType.OtherEnter);
                }
            }
        }

        [JsonProperty("enterDate")]
        public virtual DateTime? EnterDate
        {
            get { return _enterDate; }
            set
            {
                _enterDate = value;
                NotifyOfPropertyChange(() => EnterDate);
            }
        }

        #region 原右ERP

        /// <summary>
        /// Serialized as "warehouseName" although the property is called StoreRoom;
        /// EnterWarehouseMapper does not map it.
        /// </summary>
        [JsonProperty("warehouseName")]
        public virtual string StoreRoom
        {
            get { return _storeRoom; }
            set
            {
                _storeRoom = value;
                NotifyOfPropertyChange(() => StoreRoom);
            }
        }

        [JsonProperty("otherEnterWarehouseName")]
        public virtual string OtherEnterName
        {
            get { return _otherEnterWarehouseName; }
            set
            {
                _otherEnterWarehouseName = value;
                NotifyOfPropertyChange(() => OtherEnterName);
            }
        }

        [JsonProperty("otherEnterWarehouseContacterName")]
        public virtual string OtherEnterContacterName
        {
            get { return _otherEnterWarehouseContacterName; }
            set
            {
                _otherEnterWarehouseContacterName = value;
                NotifyOfPropertyChange(() => OtherEnterContacterName);
            }
        }

        #endregion

        #region 商品

        /// <summary>
        /// These product fields are plain auto-properties with no change notification and no
        /// JsonProperty, so Newtonsoft uses the property names as they stand.
        /// </summary>
        public string ProdCustomNo { get; set; }

        public string ProdName { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string FK_PROD_NO { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal? Quantity { get; set; }

        /// <summary>
        /// Read by SourceBillName and SourceBillNo, and set by the purchase-order and receiver-bill
        /// Copy overloads.
        /// </summary>
        [JsonProperty("fkPurchaseOrderBillNo")]
        public string FK_PURCHASE_ORDER_BILL_NO
        {
            get { return _fKPurchaseOrderBillNO; }
            set
            {
                _fKPurchaseOrderBillNO = value;
                NotifyOfPropertyChange(() => FK_PURCHASE_ORDER_BILL_NO);
            }
        }
        /// <summary>
        /// 源单号
        /// </summary>
        public string _fkPurchaseOrderCustomNo;

        /// <summary>
        /// Serialized as "displayOrderNo"; no Copy overload sets it.
        /// </summary>
        [JsonProperty("displayOrderNo")]
        public string FkPurchaseOrderCustomNo
        {
            get { return _fkPurchaseOrderCustomNo; }
            set
            {
                _fkPurchaseOrderCustomNo = value;
                NotifyOfPropertyChange(() => FkPurchaseOrderCustomNo);
            }
        }

        /// <summary>
        /// Has no JsonProperty, so it serializes under its own name, and neither SourceBillName nor
        /// SourceBillNo reads it.
        /// </summary>
        public string FK_OUTWHAREHOUSE_BILL_NO
        {
            get { return _fKOutwharehouseBillNO; }
            set
            {
                _fKOutwharehouseBillNO = value;
                NotifyOfPropertyChange(() => FK_OUTWHAREHOUSE_BILL_NO);
            }
        }

        [JsonProperty("fkCheckwarehouseBillNo")]
        public string FK_CHECKWAREHOUSE_BILL_NO
        {
            get { return _fKCheckwarehouseBillNO; }
            set
            {
                _fKCheckwarehouseBillNO = value;
                NotifyOfPropertyChange(() => FK_CHECKWAREHOUSE_BILL_NO);
            }
        }

        #endregion

        /// <summary>
        /// Overrides the base customer number with its own backing field and the JSON name
        /// "customerCode".
        /// </summary>
        [JsonProperty("customerCode")]
        public override string FK_CUSTOMER_NO
        {
            get { return _customerNo; }
            set
            {
                _customerNo = value;
                NotifyOfPropertyChange(() => FK_CUSTOMER_NO);
            }
        }

        [JsonProperty("remarks")]
        public override string Remarks
        {
            get { return _remarks; }
            set
            {
                // Turns the two-character escape pairs backslash-r and backslash-n into a real
                // CR/LF line break. For example, text reading line1\r\nline2 becomes two lines.
                // Null or empty input is stored unchanged.
                _remarks = !string.IsNullOrEmpty(value) ? value.Replace("\\r\\n", "\r\n") : value;
                NotifyOfPropertyChange(()=>Remarks);
            }
        }

        /// <summary>
        /// Unlike the province and city text, the codes carry no JsonProperty and keep their
        /// property names on the wire.
        /// </summary>
        private string _enterProvinceCode;
        public virtual string EnterProvinceCode
        {
            get { return _enterProvinceCode; }
            set
            {
                _enterProvinceCode = value;
                NotifyOfPropertyChange(() => EnterProvinceCode);
            }
        }

        private string _enterProvinceText;
        [JsonProperty("enterProvinceText")]
        public virtual string EnterProvinceText
        {
            get { return _enterProvinceText; }
            set
            {
                _enterProvinceText = value;
                NotifyOfPropertyChange(() => EnterProvinceText);
            }
        }

        private string _enterCityCode;
        public virtual string EnterCityCode
        {
            get { return _enterCityCode; }
            set
            {
                _enterCityCode = value;
                NotifyOfPropertyChange(() => EnterCityCode);
            }
        }

        private string _enterCityText;
        [JsonProperty("enterCityText")]
        public virtual string EnterCityText
        {
            get { return _enterCityText; }
            set
            {
                _enterCityText = value;
                NotifyOfPropertyChange(() => EnterCityText);
            }
        }


        private string _enterAddress;
        [JsonProperty("enterAddress")]
        public virtual string EnterAddress
        {
            get { return _enterAddress; }
            set
            {
                _enterAddress = value;
                NotifyOfPropertyChange(() => EnterAddress);
            }
        }

        public string ReceiverDetailAdress { get; set; }

        /// <summary>
        /// 格式化拼接后的地址
        /// </summary>
        public virtual string EnterFormatAddress
        {
            get
            {
                // When province and city text match, the city is used once; otherwise both are
                // joined. In either case a part equal to the localized "PleaseChoose" placeholder
                // is dropped before EnterAddress is appended. For example, province "Beijing",
                // city "Beijing" and address "Road 1" give "BeijingRoad 1", and two placeholders
                // give just "Road 1". When both texts are null they count as equal, and the result
                // is EnterAddress alone.
                return (EnterProvinceText == EnterCityText
                           ? EnterCityText == LanguageReader.GetValue("PleaseChoose") ? string.Empty : EnterCityText
                           : (EnterProvinceText == LanguageReader.GetValue("PleaseChoose") ? string.Empty : EnterProvinceText) +
                             (EnterCityText == LanguageReader.GetValue("PleaseChoose") ? string.Empty : EnterCityText)) + EnterAddress;
            }
        }

        /// <summary>
        /// 地址拼接
        /// </summary>
        public virtual string EnterDetailAdress
        {
            get
            {
                // Unlike EnterFormatAddress, this keeps placeholder text. It checks for null first
                // so that Equals is not called on null, and null parts concatenate as empty
                // strings.
                if (_enterProvinceText != null && _enterProvinceText.Equals(_enterCityText))
                {
                    return _enterProvinceText + _enterAddress;
                }
                return _enterProvinceText + _enterCityText + _enterAddress;
            }
        }

       
        #region 上级单据
        /// <summary>
        /// 用于入库单打开上级单据
        /// </summary>
        public virtual LightBillInfo SuperiorInfo
        {
            // Only the purchase-order Copy overload fills PurchaseOrderBillInfo, so for any other
            // source this is null.
            get { return PurchaseOrderBillInfo; }
        }

        public virtual LightBillInfo PurchaseOrderBillInfo
        {
            get { return _purchaseOrderBillInfo; }
            set
            {
                _purchaseOrderBillInfo = value;
                NotifyOfPropertyChange(() => PurchaseOrderBillInfo);
            }
        }
        #endregion
        #endregion

        public override string SourceBillName
        {
            get
            {
                string sourceBillName = string.Empty;
                // The purchase-order check comes second, so when both numbers are set the
                // purchase-order name wins; with neither set the result is an empty string.
                if (FK_CHECKWAREHOUSE_BILL_NO.IsNotNullOrEmpty())
                {
                    sourceBillName = LanguageReader.GetValue("CheckBill");
                }
                if (FK_PURCHASE_ORDER_BILL_NO.IsNotNullOrEmpty())
                {
                    sourceBillName = LanguageReader.GetValue("PurchaseOrderBill");
                }
                return sourceBillName;
            }
        }

        public override string SourceBillNo
        {
            // Concatenates both source numbers, with null read as empty. For example, "PO1" and
            // null give "PO1", and "PO1" and "CK1" give "PO1CK1".
            get { return (FK_PURCHASE_ORDER_BILL_NO ?? string.Empty) + (FK_CHECKWAREHOUSE_BILL_NO ?? string.Empty); }
        }

        #region 挂载方法 用于扫码入库
        public static EnterWarehouseBillInfo New()
        {
            // Starts dated now, with a fresh SupplierInfo, an empty line collection and an empty
            // ProdNos. Every Copy overload builds on this.
            return new EnterWarehouseBillInfo
                        {
                            EnterDate = DateTime.Now,
                            SupplierInfo = SupplierInfo.New(),
                            UIProdInfos = new ObservableCollection<ProdInfoOfEnterWarehouse>(),
                            ProdNos = string.Empty
                        };
        }

        /// <summary>
        /// 复制入库单：表头逐项复制（SupplierInfo、CustomerInfo与源单共用），物品逐条复制
        /// </summary>
        public static EnterWarehouseBillInfo Copy(EnterWarehouseBillInfo info)
        {
            // Starts from New(), so the copy is dated now rather than taking the source date, and
            // no BillNo is copied.
            var res = New();
            res.EnterType = info.EnterType;
            res.StoreRoom = info.StoreRoom;
            res.OtherEnterName = info.OtherEnterName;
            res.OtherEnterContacterName = info.OtherEnterContacterName;
            res.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;
            res.SupplierInfo = info.SupplierInfo;
            res.SupplierName = info.SupplierName;
            res.SupplierContacterName = info.SupplierContacterName;
            res.SupplierTelNo = info.SupplierTelNo;
            res.FK_CUSTOMER_NO = info.FK_CUSTOMER_NO;
            res.CustomerName = info.CustomerName;
            res.CustomerContacterName = info.CustomerContacterName;
            res.CustomerTelNo = info.CustomerTelNo;
            res.CustomerInfo = info.CustomerInfo;
            res.EnterProvinceCode = info.EnterProvinceCode;
            res.EnterProvinceText = info.EnterProvinceText;
            res.EnterCityCode = info.EnterCityCode;
            res.EnterCityText = info.EnterCityText;
            res.EnterAddress = info.EnterAddress;
            res.ProjectName = info.ProjectName;
            res.PropValue1 = info.PropValue1;
            res.PropValue2 = info.PropValue2;
            res.PropValue3 = info.PropValue3;
            res.Remarks = info.Remarks;
            // The total is carried over as it stands rather than recomputed from the copied lines.
            res.AggregateAmount = info.AggregateAmount;
            // With a null source collection, the copy keeps the empty collection and empty ProdNos
            // from New().
            if (info.UIProdInfos != null)
            {
                res.UIProdInfos =
                    new ObservableCollection<ProdInfoOfEnterWarehouse>(
                        info.UIProdInfos.ToList().Select(ProdInfoOfEnterWarehouse.Copy));
                res.ProdNos = info.ProdNos;
            }
            return res;
        }

        /// <summary>
        /// 由采购订单生成采购入库单：记下订单以便打开上级单据，订单的交货地址作为入库地址
        /// </summary>
        public static EnterWarehouseBillInfo Copy(PurchaseOrderBillInfo info)
        {
            var res = New();
            res.EnterType = EnterType.PurchaseEnter;
            res.FK_PURCHASE_ORDER_BILL_NO = info.BillNo;
            // Keeps the whole order as a LightBillInfo so that SuperiorInfo can open it later.
            res.PurchaseOrderBillInfo = info;
            res.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;
            res.SupplierInfo = info.SupplierInfo;
            res.SupplierName = info.SupplierName;
            res.SupplierContacterName = info.SupplierContacterName;
            res.SupplierTelNo = info.SupplierTelNo;
            // The order's delivery province, city and address become the receipt address.
            res.EnterProvinceCode = info.DeliveryProvinceCode;
            res.EnterProvinceText = info.DeliveryProvinceText;
            res.EnterCityCode = info.DeliveryCityCode;
            res.EnterCityText = info.DeliveryCityText;
            res.EnterAddress = info.DeliveryAddress;
            res.ProjectName = info.ProjectName;
            if (info.UIProdInfos != null)
            {
                res.UIProdInfos =
                    new ObservableCollection<ProdInfoOfEnterWarehouse>(
                        info.UIProdInfos.ToList().Select(ProdInfoOfEnterWarehouse.Copy));
                res.ProdNos = info.ProdNos;
            }
            return res;
        }

        /// <summary>
        /// 由收货单生成采购入库单：收货单的采购订单号，收货地址作为入库地址
        /// </summary>
        public static EnterWarehouseBillInfo Copy(ReceiverBillInfo info)
        {
            var res = New();
            res.EnterType = EnterType.PurchaseEnter;
            // Only the order number is taken. PurchaseOrderBillInfo stays null, so SuperiorInfo
            // returns null for these bills.
            res.FK_PURCHASE_ORDER_BILL_NO = info.FK_PURCHASE_ORDER_BILL_NO;
            res.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;
            res.SupplierInfo = info.SupplierInfo;
            res.SupplierName = info.SupplierName;
            res.SupplierContacterName = info.SupplierContacterName;
            res.SupplierTelNo = info.SupplierTelNo;
            res.EnterProvinceCode = info.ReceiverProvinceCode;
            res.EnterProvinceText = info.ReceiverProvinceText;
            res.EnterCityCode = info.ReceiverCityCode;
            res.EnterCityText = info.ReceiverCityText;
            // Province and city come from the receiver fields, while the street part comes from
            // DeliveryAddress.
            res.EnterAddress = info.DeliveryAddress;
            res.ProjectName = info.ProjectName;
            if (info.UIProdInfos != null)
            {
                res.UIProdInfos =
                    new ObservableCollection<ProdInfoOfEnterWarehouse>(
                        info.UIProdInfos.ToList().Select(ProdInfoOfEnterWarehouse.Copy));
                res.ProdNos = info.ProdNos;
            }
            return res;
        }

        /// <summary>
        /// 由盘点单生成盘盈入库单：只取盘盈（盈亏数量大于0）的物品，没有时抛出异常
        /// </summary>
        public static EnterWarehouseBillInfo Copy(CheckWarehouseBillInfo info)
        {
            // Requires a non-null line collection, since Any throws on null. With no line whose
            // ProfitLossQuantity is above zero, an exception is thrown and no bill is built.
            if (!info.UIProdInfos.Any(r => r.ProfitLossQuantity > 0)) throw new Exception("入库物品不能为空");
            var res = New();
            // The receipt date is replaced by the check date, overriding the current time set by
            // New().
            res.EnterDate = info.CheckDate;
            res.EnterType = EnterType.CheckEnter;
            res.FK_CHECKWAREHOUSE_BILL_NO = info.BillNo;
            // Remarks are set to the localized check-bill message instead of being copied from the
            // check bill.
            res.Remarks = RemarksForCheckBill;
            res.IsDemo = info.IsDemo;
            res.OurName = info.OurName;
            res.OurContacterName = info.OurContacterName;
            res.OurIsMr = info.OurIsMr;
            res.OurTelNo = info.OurTelNo;

            res.UIProdInfos =
                new ObservableCollection<ProdInfoOfEnterWarehouse>(
                    info.UIProdInfos.Where(r => r.ProfitLossQuantity > 0).Select(ProdInfoOfEnterWarehouse.Copy));
            res.ProdNos = string.Join(",", res.UIProdInfos);
            // Each line's amount is UnitPrice × Quantity, with null read as 0, rounded by
            // Round.Amount per line before summing. For example, lines of 2.5 × 3 and 1.2 × 2 give
            // 7.5 and 2.4 before rounding, 9.9 in all.
            res.AggregateAmount = res.UIProdInfos.Sum(r => Round.Amount(decimal.Multiply(r.UnitPrice ?? 0m, r.Quantity ?? 0m)));
            return res;
        }

        public static EnterWarehouseBillInfo Copy(PurchaseEnterWarehouseBillInfo purchaseEnterWarehouseBillInfo)
        {
            // The header is built from FkPurchaseOrderBillInfo through whichever Copy overload
            // matches its type.
            EnterWarehouseBillInfo infoWarehouseBillInfo = Copy(purchaseEnterWarehouseBillInfo.FkPurchaseOrderBillInfo);
            // Assigns the same collection instance rather than copies, so both bills share their
            // line objects and edits to one show in the other.
            infoWarehouseBillInfo.UIProdInfos = purchaseEnterWarehouseBillInfo.UIProdInfos;

            return infoWarehouseBillInfo;
        }

        /// <summary>
        /// 重置商品集合
        /// </summary>
        public override void ResetObservableCollection()
        {
        }

        /// <summary>
        /// Delegates so that both entry points share the same ProdNos and collection updates.
        /// </summary>
        public override void AddProdInfo(ProdInfo prodInfo)
        {
            AddProdInfoWithReturn(prodInfo);
        }

        /// <summary>
        /// 增加商品并返回对象
        /// </summary>
        /// <param name="prodInfo"></param>
        public ProdInfoOfEnterWarehouse AddProdInfoWithReturn(ProdInfo prodInfo)
        {
            // A null product is ignored: nothing is added and null is returned.
            if (prodInfo == null)
            {
                return null;
            }

            // Appends with a comma separator. For example, "P1" plus P2 gives "P1,P2". A product
            // added twice appears twice.
            if (!string.IsNullOrEmpty(ProdNos))
            {
                ProdNos = ProdNos + "," + prodInfo.UsingProdNo;
            }
            else
            {
                ProdNos = prodInfo.UsingProdNo;
            }
            // The bill stores its own ProdInfoOfEnterWarehouse copy rather than the given
            // ProdInfo. UIProdInfos must be non-null, as New() ensures.
            ProdInfoOfEnterWarehouse prodInfoOfEnterWarehouse = ProdInfoOfEnterWarehouse.Copy(prodInfo);
            UIProdInfos.Add(prodInfoOfEnterWarehouse);

            return prodInfoOfEnterWarehouse;
        }

        /// <summary>
        /// 清空属性
        /// </summary>
        public void ClearProperty()
        {
            // Keeps only the party that matches the type: supplier for PurchaseEnter; other-enter
            // fields for OtherEnter, ProduceEnter, OutSourceEnter, ProductionReturnEnter and
            // SubcontractingReturnEnter; and customer for SaleEnter. CheckEnter and AllocateEnter
            // clear all three groups.
            switch (EnterType)
            {
                case EnterType.PurchaseEnter:
                    ClearOtherEnterProperty();
                    ClearCustomerProperty();
                    break;
                case EnterType.OtherEnter:
                case EnterType.ProduceEnter:
                case EnterType.OutSourceEnter:
                case EnterType.ProductionReturnEnter:
                case EnterType.SubcontractingReturnEnter:
                    ClearSupplierProperty();
                    ClearCustomerProperty();
                    break;
                case EnterType.SaleEnter:
                    ClearSupplierProperty();
                    ClearOtherEnterProperty();
                    break;
                case EnterType.CheckEnter:
                case EnterType.AllocateEnter:
                    ClearSupplierProperty();
                    ClearOtherEnterProperty();
                    ClearCustomerProperty();
                    break;
                default:
                    // Any EnterType not listed above throws instead of leaving stale party fields.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Clears the info object to null but the text fields to empty strings, not null.
        /// </summary>
        private void ClearSupplierProperty()
        {
            SupplierInfo = null;
            FK_SUPPLIER_NO = string.Empty;
            SupplierName = string.Empty;
            SupplierContacterName = string.Empty;
            SupplierTelNo = string.Empty;
        }

        private void ClearCustomerProperty()
        {
            CustomerInfo = null;
            FK_CUSTOMER_NO = string.Empty;
            CustomerName = string.Empty;
            CustomerContacterName = string.Empty;
            CustomerTelNo = string.Empty;
        }

        private void ClearOtherEnterProperty()
        {
            OtherEnterName = string.Empty;
            OtherEnterContacterName = string.Empty;
        }
        #endregion

        /// <summary>
        /// Read from LanguageReader on each access, so it follows the current language.
        /// </summary>
        public static string RemarksForCheckBill
        {
            get { return LanguageReader.GetValue("CheckBillFromOverageOrLossMsg"); }
        }
    }
}
