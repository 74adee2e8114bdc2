/*
 * Models an outbound warehouse bill: header fields that raise change notifications and carry JSON
 * names, a collection of product lines kept alongside the comma-separated ProdNos string, and
 * factory methods that build a new bill from another outbound bill, an inbound bill, a sales order
 * or a stocktake bill. Every factory starts from New(), which sets today's date and an empty line
 * collection, and then overlays fields from the source. AddProdInfo relies on that collection
 * already existing. ClearProperty reads the current OutType and blanks the user, supplier or
 * customer groups that type does not use, so OutType must be set before it is called. Two lazily
 * built static dictionaries, shared by all instances, map OutType values to their display names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    /// Each property with a private backing field stores the value and then calls
    /// NotifyOfPropertyChange. Plain auto-properties such as IsDeleted, ProdName, Quantity or
    /// EnterWarehouseBillNo raise no notification when set.
    /// </summary>
    public class OutWarehouseBillInfo : BillInfoWithProd<ProdInfoOfOutWarehouse>, ICacheEntity
    {
        #region "属性"

      

        /// <summary>
        /// 出库日期
        /// </summary>
        private System.DateTime? _outDate;

        [JsonProperty("isDeleted")]
        public bool? IsDeleted { get; set; }
        public override decimal BillType { get { return 9; } }


        /// <summary>
        /// 入库单编号
        /// </summary>
        public virtual string EnterWarehouseBillNo { get; set; }

        /// <summary>
        /// 出库日期
        /// </summary>
        [JsonProperty("outDate")]
        public virtual System.DateTime? OutDate
        {
            get { return _outDate; }
            set
            {
                _outDate = value;
                NotifyOfPropertyChange(() => OutDate);
            }
        }

        /// <summary>
        /// 仓库
        /// </summary>
        private string _storeRoom;
        /// <summary>
        /// 出库仓库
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

        /// <summary>
        /// The setter writes the inherited _supplierTelNo field directly and then raises the change
        /// for SupplierTelNo, so the JSON name supplierTelNo applies to this class.
        /// </summary>
        [JsonProperty("supplierTelNo")]
        public override string SupplierTelNo
        {
            get { return _supplierTelNo; }
            set
            {
                _supplierTelNo = value;
                NotifyOfPropertyChange(() => SupplierTelNo);
            }
        }

        /// <summary>
        /// 是否是外部系统传入的单子
        /// </summary>
        public bool IsWebBillType
        {
            // True only for OutSourceOut and ProductionPickingOut. These are also the two types
            // for which ClearProperty keeps both the user fields and the supplier fields.
            get { return OutType == OutType.OutSourceOut || OutType == OutType.ProductionPickingOut; }
        }


        private OutType _outType;

        /// <summary>
        /// 出库类型
        /// </summary>
        [JsonProperty("outType")]
        public virtual OutType OutType
        {
            get { return _outType; }
            set
            {
                _outType = value;
                NotifyOfPropertyChange(() => OutType);
            }
        }


        /// <summary>
        /// Both lookup maps are static, so every bill reads the same Dictionary instance once it
        /// has been built.
        /// </summary>
        private static Dictionary<OutType, string> _outTypeEnChsMapExceptCheckOut;
        /// <summary>
        /// Looks the current OutType up in the full eight-entry map. A value outside those eight
        /// entries makes the Dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public virtual string OutTypeDesc { get { return OutTypeEnChsMap[OutType]; } }
        /// <summary>
        /// 出库类型中文（不含盘点）
        /// </summary>
        public static Dictionary<OutType, string> OutTypeEnChsMapExceptCheckOut
        {
            get
            {
                // Built on the first read and reused afterwards. Each display name comes from
                // OutTypeName.GetValue, and CheckOut is left out of this map.
                if (_outTypeEnChsMapExceptCheckOut == null)
                {
                    _outTypeEnChsMapExceptCheckOut = new Dictionary<OutType, string>()
                    {
                        {OutType.InternalUsing, OutTypeName.GetValue(OutType.InternalUsing)},
                        {OutType.SellingOut, OutTypeName.GetValue(OutType.SellingOut)},
                        {OutType.ReturnedOut,OutTypeName.GetValue(OutType.ReturnedOut)},
                        {OutType.OtherOut, OutTypeName.GetValue(OutType.OtherOut)},
                        {OutType.AllocateOut, OutTypeName.GetValue(OutType.AllocateOut)},
                        {OutType.OutSourceOut, OutTypeName.GetValue(OutType.OutSourceOut)},
                        {OutType.ProductionPickingOut, OutTypeName.GetValue(OutType.ProductionPickingOut)}
                    };
                }
                return _outTypeEnChsMapExceptCheckOut;
            }
        }


        private static Dictionary<OutType, string> _outTypeEnChsMap;
        /// <summary>
        /// 出库类型中文
        /// </summary>
        public static Dictionary<OutType, string> OutTypeEnChsMap
        {
            get
            {
                if (_outTypeEnChsMap == null)
                {
                    // Copies the seven non-stocktake entries through the Dictionary copy
                    // constructor, which forces the except-CheckOut map to be built first, and
                    // then adds CheckOut. The result holds eight entries, and adding CheckOut a
                    // second time would throw.
                    _outTypeEnChsMap = new Dictionary<OutType, string>(OutTypeEnChsMapExceptCheckOut);
                    _outTypeEnChsMap.Add(OutType.CheckOut, OutTypeName.GetValue(OutType.CheckOut));
                }
                return _outTypeEnChsMap;
            }
        }


        [JsonProperty("usePerson")]
        private string _usePerson;


        /// <summary>
        /// 领用人
        /// </summary>
        public virtual string UsePerson
        {
            get { return _usePerson; }
            set
            {
                _usePerson = value;
                NotifyOfPropertyChange(() => UsePerson);
            }
        }


        private string _useDepartment;

        /// <summary>
        /// 领用部门
        /// </summary>
        [JsonProperty("useDepartment")]
        public virtual string UseDepartment
        {
            get { return _useDepartment; }
            set
            {
                _useDepartment = value;
                NotifyOfPropertyChange(() => UseDepartment);
            }
        }

        public string ProdCustomNo { get; set; }

        public string ProdName { get; set; }

        public string FK_PROD_NO { get; set; }
        public decimal? UnitPrice { get; set; }

        public decimal? Quantity { get; set; }

        public decimal? Amount { get; set; }

        private string _fkSupplierNo;
        [JsonProperty("fkSupplierNo")]
        public override string FK_SUPPLIER_NO
        {
            get { return _fkSupplierNo; }
            set
            {
                _fkSupplierNo = value;
                NotifyOfPropertyChange(() => FK_SUPPLIER_NO);
            }
        }
        private string _fkCustomerNo;
        [JsonProperty("fkCustomerNo")]
        public override string FK_CUSTOMER_NO
        {
            get { return _fkCustomerNo; }
            set
            {
                _fkCustomerNo = value;
                NotifyOfPropertyChange(() => FK_CUSTOMER_NO);
            }
        }


        


        [JsonProperty("remarks")]
        public override string Remarks
        {
            get { return base.Remarks; }
            set
            {
                // Turns the literal four-character sequence backslash, r, backslash, n into a real
                // CRLF before storing the value. For example, the JSON text a\r\nb becomes two
                // lines, a and b. Null and empty values are stored unchanged.
                base.Remarks = (!string.IsNullOrEmpty(value)) ? value.Replace(@"\r\n", "\r\n") : value;
                NotifyOfPropertyChange(() => Remarks);
            }
        }

        private string _fK_CHECKWAREHOUSE_BILL_NO;
        [JsonProperty("fkCheckwarehouseBillNo")]
        public string FK_CHECKWAREHOUSE_BILL_NO
        {
            get { return _fK_CHECKWAREHOUSE_BILL_NO; }
            set
            {
                _fK_CHECKWAREHOUSE_BILL_NO = value;
                NotifyOfPropertyChange(() => FK_CHECKWAREHOUSE_BILL_NO);
            }
        }
        private string _fK_SALE_ORDER_BILL_NO;
        [JsonProperty("fkSaleOrderBillNo")]
        public string FK_SALE_ORDER_BILL_NO
        {
            get { return _fK_SALE_ORDER_BILL_NO; }
            set
            {
                _fK_SALE_ORDER_BILL_NO = value;
                NotifyOfPropertyChange(() => FK_SALE_ORDER_BILL_NO);
            }
        }
        /// <summary>
        /// 销售出库中的销售订单
        /// </summary>
        public string _fkSaleOrderCustomNo;
        [JsonProperty("displaySaleOrderNo")]
        public string FkSaleOrderCustomNo
        {
            get { return _fkSaleOrderCustomNo; }
            set
            {
                _fkSaleOrderCustomNo = value;
                NotifyOfPropertyChange(() => FkSaleOrderCustomNo);
            }
        }


        /// <summary>
        /// 送货地址
        /// </summary>
        private string _deliveryaddress;

        [JsonProperty("outAddress")]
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
        /// 省，地区
        /// </summary>
        private string _deliveryprovincecode;
        [JsonProperty("outProvinceCode")]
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
        /// 省
        /// </summary>
        private string _deliveryprovincetext;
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
        /// 市
        /// </summary>
        private string _deliverycitycode;
        [JsonProperty("outCityCode")]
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
        /// 市
        /// </summary>
        private string _deliverycitytext;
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
        /// 详细地址
        /// </summary>
        private string _receiverDetailAddress;
        public string ReceiverDetailAddress
        {
            get { return _receiverDetailAddress; }
            set
            {
                _receiverDetailAddress = value;
                NotifyOfPropertyChange(() => ReceiverDetailAddress);
            }
        }

        /// <summary>
        /// Holds the value behind SaleOrderBillInfo. SuperiorInfo has no storage of its own and
        /// returns whatever SaleOrderBillInfo currently holds.
        /// </summary>
        private LightBillInfo _purchaseOrderBillInfo;
        /// <summary>
        /// 上级单据信息.比如外协入库和外送出库对应的外协采购单
        /// </summary>
        public virtual LightBillInfo SuperiorInfo { get { return SaleOrderBillInfo; } }
        /// <summary>
        /// 销售订单信息
        /// </summary>
        public virtual LightBillInfo SaleOrderBillInfo
        {
            get { return _purchaseOrderBillInfo; }
            set
            {
                _purchaseOrderBillInfo = value;
                NotifyOfPropertyChange(() => SaleOrderBillInfo);
            }
        }

        #endregion

        #region "方法"

        /// <summary>
        /// Seeds a blank bill dated now, with an empty supplier from SupplierInfo.New(), an empty
        /// line collection, an empty ProdNos, and empty strings rather than null for department and
        /// person. Every Copy overload starts from this result.
        /// </summary>
        public static OutWarehouseBillInfo New()
        {
            return new OutWarehouseBillInfo
            {
                OutDate = DateTime.Now,
                SupplierInfo = SupplierInfo.New(),
                UIProdInfos = new ObservableCollection<ProdInfoOfOutWarehouse>(),
                ProdNos = string.Empty,
                UseDepartment = "",
                UsePerson = "",
            };
        }

        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static OutWarehouseBillInfo Copy(OutWarehouseBillInfo info)
        {
            // Copies the header, party and delivery fields of another outbound bill. OutDate stays
            // at the moment of copying, and bill-number links such as EnterWarehouseBillNo,
            // FK_SALE_ORDER_BILL_NO and FK_CHECKWAREHOUSE_BILL_NO are not carried over.
            var res = New();
            res.OutType = info.OutType;
            res.StoreRoom = info.StoreRoom;
            res.UseDepartment = info.UseDepartment;
            res.UsePerson = info.UsePerson;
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
            res.DeliveryProvinceCode = info.DeliveryProvinceCode;
            res.DeliveryProvinceText = info.DeliveryProvinceText;
            res.DeliveryCityCode = info.DeliveryCityCode;
            res.DeliveryCityText = info.DeliveryCityText;
            res.DeliveryAddress = info.DeliveryAddress;
            res.ProjectName = info.ProjectName;
            res.PropValue1 = info.PropValue1;
            res.PropValue2 = info.PropValue2;
            res.PropValue3 = info.PropValue3;
            res.Remarks = info.Remarks;
            res.AggregateAmount = info.AggregateAmount;
            // If the source has no line collection, the copy keeps the empty collection and empty
            // ProdNos that New() set.
            if (info.UIProdInfos != null)
            {
                // Each line passes through ProdInfoOfOutWarehouse.Copy into a new
                // ObservableCollection, so the copy holds its own collection instance. ProdNos is
                // copied as it stands and is not rebuilt from the lines.
                res.UIProdInfos =
                    new ObservableCollection<ProdInfoOfOutWarehouse>(
                        info.UIProdInfos.ToList().Select(ProdInfoOfOutWarehouse.Copy));
                res.ProdNos = info.ProdNos;
            }
            return res;
        }

        /// <summary>
        /// Builds an internal-use outbound bill from an inbound bill. Only the project name and the
        /// lines are taken, and EnterWarehouseBillNo keeps the source's BillNo as the link back.
        /// </summary>
        public static OutWarehouseBillInfo Copy(EnterWarehouseBillInfo info)
        {
            var res = New();
            res.OutType = OutType.InternalUsing;
            res.EnterWarehouseBillNo = info.BillNo;
            res.ProjectName = info.ProjectName;
            if (info.UIProdInfos != null)
            {
                res.UIProdInfos =
                    new ObservableCollection<ProdInfoOfOutWarehouse>(info.UIProdInfos.ToList().Select(ProdInfoOfOutWarehouse.Copy));
                res.ProdNos = info.ProdNos;
            }

            return res;
        }

        /// <summary>
        /// Builds a selling-out bill from a sales order, taking its customer and delivery fields,
        /// its project name and its lines.
        /// </summary>
        public static OutWarehouseBillInfo Copy(SaleOrderBillInfo info)
        {
            var res = New();
            res.OutType = OutType.SellingOut;
            res.FK_SALE_ORDER_BILL_NO = info.BillNo;
            // Storing the order also makes SuperiorInfo return it, so the assignment only compiles
            // because SaleOrderBillInfo is assignable to LightBillInfo.
            res.SaleOrderBillInfo = info;
            res.FK_CUSTOMER_NO = info.FK_CUSTOMER_NO;
            res.CustomerInfo = info.CustomerInfo;
            res.CustomerName = info.CustomerName;
            res.CustomerContacterName = info.CustomerContacterName;
            res.CustomerTelNo = info.CustomerTelNo;
            res.DeliveryProvinceCode = info.DeliveryProvinceCode;
            res.DeliveryProvinceText = info.DeliveryProvinceText;
            res.DeliveryCityCode = info.DeliveryCityCode;
            res.DeliveryCityText = info.DeliveryCityText;
            res.DeliveryAddress = info.DeliveryAddress;



            res.ProjectName = info.ProjectName;
            if (info.UIProdInfos != null)
            {
                res.UIProdInfos =
                    new ObservableCollection<ProdInfoOfOutWarehouse>(
                        info.UIProdInfos.ToList().Select(ProdInfoOfOutWarehouse.Copy));
                res.ProdNos = info.ProdNos;
            }
            return res;
        }

        public static OutWarehouseBillInfo Copy(CheckWarehouseBillInfo info)
        {
            // At least one line must have a negative ProfitLossQuantity, meaning a stock loss, or
            // a plain Exception is thrown. A null line collection fails inside Any instead.
            if (!info.UIProdInfos.Any(r=>r.ProfitLossQuantity<0&&r.ProfitLossQuantity!=null)) throw new Exception("出库物品不能为空");
            var res = New();
            // The bill date is taken from the stocktake date and replaces the now that New() set.
            res.OutDate = info.CheckDate;
            res.OutType = OutType.CheckOut;
            res.FK_CHECKWAREHOUSE_BILL_NO = info.BillNo;
            res.Remarks = RemarksForCheckBill;
            res.IsDemo = info.IsDemo;
            res.OurName = info.OurName;
            res.OurContacterName = info.OurContacterName;
            res.OurIsMr = info.OurIsMr;
            res.OurTelNo = info.OurTelNo;

            // Only loss lines are copied. For example, lines with ProfitLossQuantity of -3, 0, 2
            // and null yield a single outbound line, the one with -3.
            res.UIProdInfos =
                new ObservableCollection<ProdInfoOfOutWarehouse>(
                    info.UIProdInfos.Where(r=>r.ProfitLossQuantity<0&&r.ProfitLossQuantity!=null).Select(ProdInfoOfOutWarehouse.Copy));
            // Joins the ToString() text of each copied line with commas. AddProdInfo builds
            // ProdNos from UsingProdNo instead.
            res.ProdNos = string.Join(",", res.UIProdInfos);

            // Rounds each line's UnitPrice times Quantity with Round.Amount and adds the results,
            // counting null as 0. For example, lines of (2.5, 3) and (null, 4) give
            // Round.Amount(7.5) plus Round.Amount(0).
            res.AggregateAmount = res.UIProdInfos.Sum(r => Round.Amount(decimal.Multiply(r.UnitPrice ?? 0m, r.Quantity ?? 0m)));
            return res;
        }

        public override void AddProdInfo(ProdInfo prodInfo)
        {
            

            // A null product is ignored, so neither ProdNos nor the collection changes.
            if (prodInfo == null) return;

            // Keeps ProdNos as a comma-separated list in the order lines were added. Starting
            // empty, adding P1 and then P2 gives "P1,P2". A repeated product is appended again.
            if (!string.IsNullOrEmpty(ProdNos))
            {
                ProdNos = string.Concat(ProdNos, ",", prodInfo.UsingProdNo);
            }
            else
            {
                ProdNos = prodInfo.UsingProdNo;
            }

            // Stores a converted copy of the product rather than the passed instance. UIProdInfos
            // must already exist, as New() guarantees.
            UIProdInfos.Add(ProdInfoOfOutWarehouse.Copy(prodInfo));
        }

        public override void ResetObservableCollection()
        {

        }

        public void ClearProperty()
        {
            // Clears the fields that do not apply to the current type. For example, a sales bill
            // keeps its customer, a return bill keeps its supplier, and the outsourcing and
            // production-picking types keep their department, person and supplier. A type not
            // listed below reaches the default branch and throws.
            switch (OutType)
            {
                case OutType.InternalUsing:
                case OutType.OtherOut:
                case OutType.AllocateOut:
                    ClearSupplierProperty();
                    ClearCustomerProperty();
                    break;
                case OutType.OutSourceOut:
                case OutType.ProductionPickingOut:
                    ClearCustomerProperty();
                    break;
                case OutType.CheckOut:
                    ClearUserProperty();
                    ClearSupplierProperty();
                    ClearCustomerProperty();
                    break;
                case OutType.SellingOut:
                    ClearUserProperty();
                    ClearSupplierProperty();
                    break;
                case OutType.ReturnedOut:
                    ClearUserProperty();
                    ClearCustomerProperty();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sets empty strings rather than null, which matches the values New() gives these fields.
        /// </summary>
        private void ClearUserProperty()
        {
            UseDepartment = string.Empty;
            UsePerson = string.Empty;
        }

        /// <summary>
        /// The SupplierInfo object is set to null while the text and key fields become empty
        /// strings. Each assignment goes through its setter and raises its own change notification.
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

        #endregion

        /// <summary>
        /// Fixed remark written by Copy(CheckWarehouseBillInfo) onto every bill generated from
        /// stocktake losses.
        /// </summary>
        public static readonly string RemarksForCheckBill = "盘点单盘亏生成";
    }
}
