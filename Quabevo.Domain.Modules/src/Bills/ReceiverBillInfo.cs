/*
 * Holds one goods-receipt bill: delivery, invoice and payment details, the product lines received,
 * and links to the bill it came from and the return and warehouse-entry bills made from it.
 * Product lines live in two lists: ProdInfos is the stored list, and UIProdInfos is an
 * ObservableCollection copy of it that the add, remove and replace methods edit. While the static
 * IsAsync flag is true, setting ProdInfos rebuilds UIProdInfos at once; otherwise
 * LoadObservableCollection must be called. ResetObservableCollection copies UIProdInfos back into
 * ProdInfos. The New and Copy factories build bills with every list in place, from scratch, from
 * another receipt or from a purchase order.
 */
namespace Quabevo.Domain.Modules.Bills
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;

    using System.Collections.Generic;

    using Quabevo.Domain.Modules.Products;
    using Quabevo.Domain.Modules.Suppliers;
    using Quabevo.Domain.Infrastructure;

    /// <summary>
    /// 收货单
    /// </summary>
    /// 
    public class ReceiverBillInfo : BillInfo
    {
        #region 变量

        private Nullable<DateTime> _deliveryDeadlineDate;

        private String _deliveryMode;
        private String _deliveryAddress;

        private Nullable<Boolean> _isInvoced;
        private String _invoiceType;

        private String _paymentMode;
        private String _paymentConvention;

        private Nullable<DateTime> _receiverDate;

        /// <summary>
        /// Stored product lines. The ProdInfos setter may rebuild UIProdInfos from this list, and
        /// ResetObservableCollection refills it from UIProdInfos.
        /// </summary>
        private IList<ProdInfoOfReceiverBillInfo> _prodInfos;

        /// <summary>
        ///     上级单据
        /// </summary>
        private LightBillInfo _superiorInfo;

        /// <summary>
        ///     下级单据
        /// </summary>
        private IList<ReturnedBillInfo> _returnedBillInfos;

        #endregion

        #region 构造函数

        public ReceiverBillInfo() 
        {
        }

        #endregion

        #region 属性

        public virtual String ReceiverFormatAddress
        {
            get
            {
                // Treats the "请选择" placeholder as empty, and writes province and city once if they
                // match. Example: province P, city P and address A give "PA"; province P, city
                // "请选择" give "PA"; province P, city C give "PCA".
                var provinceCityCode = (this.ReceiverProvinceText == this.ReceiverCityText)
                                           ? (this.ReceiverCityText != "请选择" ? this.ReceiverCityText : String.Empty)
                                           : ((this.ReceiverProvinceText != "请选择" ? this.ReceiverProvinceText : String.Empty)
                                              + (this.ReceiverCityText != "请选择" ? this.ReceiverCityText : String.Empty));
                return provinceCityCode + this.DeliveryAddress;
            }
        }

        public virtual String OurFormatContacterName
        {
            // Adds " 先生" when OurIsMr is true and " 女士" otherwise, after a space.
            get { return this.OurContacterName + (this.OurIsMr ? " 先生" : " 女士"); }
        }

        /// <summary>
        ///     发货方式
        /// </summary>
        public virtual String DeliveryMode
        {
            get { return this._deliveryMode; }
            set
            {
                this._deliveryMode = value;
                this.NotifyOfPropertyChange(() => DeliveryMode);
            }
        }

        /// <summary>
        ///     收货方 省Code
        /// </summary>
        public virtual String ReceiverProvinceCode { get; set; }

        /// <summary>
        ///     收货方 省名(中文)
        /// </summary>
        public virtual String ReceiverProvinceText { get; set; }

        /// <summary>
        ///     收货方 城市Code
        /// </summary>
        public virtual String ReceiverCityCode { get; set; }

        /// <summary>
        ///     收货方 城市名(中文)
        /// </summary>
        public virtual String ReceiverCityText { get; set; }

        /// <summary>
        ///     我方发货地点
        /// </summary>
        public virtual String DeliveryAddress
        {
            get { return this._deliveryAddress; }
            set
            {
                this._deliveryAddress = value;
                this.NotifyOfPropertyChange(() => DeliveryAddress);
            }
        }

        /// <summary>
        ///     ReceiverFapiao
        /// </summary>
        public virtual Nullable<Boolean> IsInvoced
        {
            get { return this._isInvoced; }
            set
            {
                this._isInvoced = value;
                this.NotifyOfPropertyChange(() => IsInvoced);
            }
        }

        /// <summary>
        ///     发票种类
        /// </summary>
        public virtual String InvoiceType
        {
            get { return this._invoiceType; }
            set
            {
                this._invoiceType = value;
                this.NotifyOfPropertyChange(() => InvoiceType);
            }
        }

        /// <summary>
        /// 发票号
        /// </summary>
        public virtual String InvoiceNo { get; set; }

        /// <summary>
        ///     付款方式
        /// </summary>
        public virtual String PaymentMode
        {
            get { return this._paymentMode; }
            set
            {
                this._paymentMode = value;
                this.NotifyOfPropertyChange(() => PaymentMode);
            }
        }

        /// <summary>
        ///     付款条件
        /// </summary>
        public virtual String PaymentConvention
        {
            get { return this._paymentConvention; }
            set
            {
                this._paymentConvention = value;
                this.NotifyOfPropertyChange(() => PaymentConvention);
            }
        }

        /// <summary>
        ///     完成状态
        /// </summary>
        public virtual String Status
        {
            get
            {
                // Returns "未退货" when ReturnedBillInfos is null or empty. Otherwise it compares the
                // total ActualReceivedQuantity of all product lines with the total Quantity of all
                // lines on every return bill.
                if (this.ReturnedBillInfos != null && this.ReturnedBillInfos.Count > 0)
                {
                    Double shouldReceivedQuantity = 0;
                    foreach (ProdInfoOfReceiverBillInfo tmpProdInfoOfReceiverBillInfo in
                        this.ProdInfos)
                    {
                        shouldReceivedQuantity += (Double) tmpProdInfoOfReceiverBillInfo.ActualReceivedQuantity;
                    }
                    Double returnedQuantity = 0;
                    foreach (ReturnedBillInfo tmpReturnedBillInfo in this.ReturnedBillInfos)
                    {
                        foreach (
                            ProdInfoOfReturnedBillInfo tmpProdInfoOfReturnedBillInfo in
                                tmpReturnedBillInfo.ProdInfos)
                        {
                            returnedQuantity += (Double) tmpProdInfoOfReturnedBillInfo.Quantity;
                        }
                    }
                    // Example: 10 received and 4 returned give "部分退货". 10 returned, 12 returned,
                    // or a return total of 0 all fall through to "全部退货".
                    if (shouldReceivedQuantity > returnedQuantity && returnedQuantity != 0) return "部分退货";
                    return "全部退货";
                }
                return "未退货";
            }
        }

        /// <summary>
        /// Product numbers of the lines added through AddProdInfo(ProdInfo). RemoveProdInfo drops
        /// entries again. It must be non-null before those calls; New gives it an empty list.
        /// </summary>
        public virtual IList<String> ProdNos
        {
            get
            {
                return this._prodNos;
            }
            set
            {
                this._prodNos = value;
                this.NotifyOfPropertyChange(() => this.ProdNos);
            }
        }
        /// <summary>
        /// A null list does nothing. Each non-null item is appended in order through the private
        /// AddProdInfo, so its ProdNo is recorded and a copy is added.
        /// </summary>
        public virtual void AddProdInfos(IList<ProdInfo> prodInfos)
        {
            if (prodInfos == null) return;
            foreach (ProdInfo tmp in prodInfos)
            {
                this.AddProdInfo(tmp);
            }
        }
        /// <summary>
        /// Records the ProdNo, then stores a ProdInfoOfReceiverBillInfo copy rather than the given
        /// object. An insertIndex of -1 (the default) appends it; any other value inserts it at
        /// that position in UIProdInfos.
        /// </summary>
        private void AddProdInfo(ProdInfo prodInfo, Int32 insertIndex = -1)
        {
            if (prodInfo == null) return;
            this.ProdNos.Add(prodInfo.ProdNo);
            if (insertIndex == -1)
            {
                this.UIProdInfos.Add(ProdInfoOfReceiverBillInfo.Copy(prodInfo));
                return;
            }
            this.UIProdInfos.Insert(insertIndex, ProdInfoOfReceiverBillInfo.Copy(prodInfo));
        }
        /// <summary>
        /// Appends the given line object itself, not a copy, and leaves ProdNos unchanged.
        /// </summary>
        public virtual void AddProdInfo(ProdInfoOfReceiverBillInfo currentProdInfo)
        {
            this.UIProdInfos.Add(currentProdInfo);
        }
        /// <summary>
        /// Removes the first matching entry from ProdNos and the given line object from
        /// UIProdInfos. A null argument does nothing.
        /// </summary>
        public virtual void RemoveProdInfo(ProdInfoOfReceiverBillInfo currentProdInfo)
        {
            if (currentProdInfo == null) return;
            this.ProdNos.Remove(currentProdInfo.ProdNo);
            this.UIProdInfos.Remove(currentProdInfo);
        }
        /// <summary>
        /// Swaps a line for a copy of another product in the same position. The index is read
        /// before removal, so the new line lands where the old one was. If currentProdInfo is not
        /// in UIProdInfos, IndexOf gives -1 and the new line is appended.
        /// </summary>
        public virtual void ReplaceProdInfo(ProdInfoOfReceiverBillInfo currentProdInfo, ProdInfo prodInfo)
        {
            if (currentProdInfo == null) return;
            if (prodInfo == null) return;
            var index = this.UIProdInfos.IndexOf(currentProdInfo);
            this.RemoveProdInfo(currentProdInfo);
            this.AddProdInfo(prodInfo, index);
        }
        private IList<String> _prodNos;

        /// <summary>
        ///     采购成本
        /// </summary>                   
        public virtual IList<ProdInfoOfReceiverBillInfo> UIProdInfos { get; set; }

        /// <summary>
        /// Names the bill by its first UI line's ProdName. It shows "--" when UIProdInfos is null
        /// or empty.
        /// </summary>
        public virtual String ProdAbstract
        {
            get
            {
                if(UIProdInfos != null && UIProdInfos.Count > 0)
                {
                    return UIProdInfos[0].ProdName;
                }

                return "--";
            }
        }
        /// <summary>
        ///     采购成本
        /// </summary>
        public virtual IList<ProdInfoOfReceiverBillInfo> ProdInfos
        {
            get { return this._prodInfos; }
            set
            {
                this._prodInfos = value;

                this.NotifyOfPropertyChange(() => this.ProdInfos);

                if(_prodInfos == null)
                {
                    return;
                }

                // While IsAsync is true, UIProdInfos becomes a new ObservableCollection over the
                // same line objects. Adding or removing in UIProdInfos then leaves ProdInfos alone
                // until ResetObservableCollection runs. A null value skips this, so any older
                // UIProdInfos stays.
                if (IsAsync)
                {
                    this.UIProdInfos = new ObservableCollection<ProdInfoOfReceiverBillInfo>(_prodInfos);
                    this.NotifyOfPropertyChange(() => this.UIProdInfos);
                }
                
            }
        }

        /// <summary>
        /// Builds UIProdInfos from the stored lines on demand, for use when IsAsync is false.
        /// ProdInfos must be set first, because the ObservableCollection constructor rejects a null
        /// list.
        /// </summary>
        public virtual void LoadObservableCollection()
        {
            this.UIProdInfos = new ObservableCollection<ProdInfoOfReceiverBillInfo>(_prodInfos);
            this.NotifyOfPropertyChange(() => this.UIProdInfos);
        }

        /// <summary>
        /// Writes edits made in UIProdInfos back by clearing ProdInfos and re-adding each UI line
        /// in order. The same ProdInfos list instance is kept. Both lists must be non-null.
        /// </summary>
        public override void ResetObservableCollection()
        {
            this.ProdInfos.Clear();
            foreach (var item in this.UIProdInfos)
            {
                this.ProdInfos.Add(item);
            }
        }


        /// <summary>
        ///     收货日期
        /// </summary>
        public virtual Nullable<DateTime> ReceiverDate
        {
            get { return this._receiverDate; }
            set
            {
                this._receiverDate = value;
                this.NotifyOfPropertyChange(() => ReceiverDate);
            }
        }
       

        /// <summary>
        ///     上级单据
        /// </summary>
        public virtual LightBillInfo SuperiorInfo
        {
            get { return this._superiorInfo; }
            set
            {
                this._superiorInfo = value;
                this.NotifyOfPropertyChange(() => this.SuperiorInfo);
            }
        }

        /// <summary>
        ///     下级单据
        /// </summary>
        public virtual IList<LightBillInfo> SubordinateInfos
        {
            get
            {
                // Builds a new list on every read: return bills first, then warehouse-entry bills,
                // skipping either when null. Changes to the returned list do not change the bill.
                var subordinateInfos = new List<LightBillInfo>();
                if (this._returnedBillInfos != null) subordinateInfos.AddRange(this._returnedBillInfos);
                if (this._enterWarehouseBillInfos != null) subordinateInfos.AddRange(this._enterWarehouseBillInfos);
                return subordinateInfos;
            }
        }


        public virtual IList<ReturnedBillInfo> ReturnedBillInfos
        {
            get { return this._returnedBillInfos; }
            set
            {
                this._returnedBillInfos = value;
                this.NotifyOfPropertyChange(() => ReturnedBillInfos);
            }
        }

        private IList<EnterWarehouseBillInfo> _enterWarehouseBillInfos;

        public virtual IList<EnterWarehouseBillInfo> EnterWarehouseBillInfos
        {
            get { return this._enterWarehouseBillInfos; }
            set
            {
                this._enterWarehouseBillInfos = value;
                this.NotifyOfPropertyChange(() => EnterWarehouseBillInfos);
            }
        }

        public virtual Nullable<DateTime> DeliveryDeadlineDate
        {
            get { return this._deliveryDeadlineDate; }
            set
            {
                this._deliveryDeadlineDate = value;
                this.NotifyOfPropertyChange(() => DeliveryDeadlineDate);
            }
        }

        #endregion

        #region 方法

        public static ReceiverBillInfo New()
        {
            // ReceiverDate is the current time, and every list starts empty. Because ProdInfos
            // goes through its setter, UIProdInfos is created too while IsAsync is true.
            var info = new ReceiverBillInfo
                           {
                               ReceiverDate = DateTime.Now,
                               ProdInfos = new List<ProdInfoOfReceiverBillInfo>(),
                               ProdNos = new List<string>(),
                               SupplierInfo = SupplierInfo.New(),
                               AttachmentInfos = new List<AttachmentInfoOfBill>()
                           };
            return info;
        }

        /// <summary>
        ///     以收货单为模板,新建一个收货单
        /// </summary>
        /// <param name="info"> </param>
        /// <returns> </returns>
        public static ReceiverBillInfo Copy(ReceiverBillInfo info)
        {
            // Starts from New, so ReceiverDate is the current time rather than the source's, and
            // SuperiorInfo is left unset. SupplierInfo is shared by reference, not copied.
            var tmpInfo = New();
            tmpInfo.SupplierInfo = info.SupplierInfo;
            tmpInfo.SupplierName = info.SupplierName;
            tmpInfo.SupplierContacterName = info.SupplierContacterName;
            tmpInfo.SupplierMobie = info.SupplierMobie;
            tmpInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            tmpInfo.SupplierTelNo = info.SupplierTelNo;
            tmpInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            tmpInfo.SupplierFaxNo = info.SupplierFaxNo;
            tmpInfo.SupplierEmail = info.SupplierEmail;

            tmpInfo.ReceiverProvinceCode = info.ReceiverProvinceCode;
            tmpInfo.ReceiverProvinceText = info.ReceiverProvinceText;
            tmpInfo.ReceiverCityCode = info.ReceiverCityCode;
            tmpInfo.ReceiverCityText = info.ReceiverCityText;

            tmpInfo.DeliveryMode = info.DeliveryMode;
            tmpInfo.DeliveryAddress = info.DeliveryAddress;

            tmpInfo.IsInvoced = info.IsInvoced;
            tmpInfo.InvoiceType = info.InvoiceType;
            tmpInfo.InvoiceNo = info.InvoiceNo;
            tmpInfo.PaymentMode = info.PaymentMode;
            tmpInfo.PaymentConvention = info.PaymentConvention;
            
            tmpInfo.ProjectName = info.ProjectName;
            tmpInfo.Remarks = info.Remarks;

            tmpInfo.OurName = info.OurName;
            tmpInfo.OurContacterName = info.OurContacterName;
            tmpInfo.OurIsMr = info.OurIsMr;
            tmpInfo.OurEmail = info.OurEmail;
            tmpInfo.OurTelCountryNo = info.OurTelCountryNo;
            tmpInfo.OurTelNo = info.OurTelNo;
            tmpInfo.OurMobie = info.OurMobie;
            tmpInfo.OurFaxCountryNo = info.OurFaxCountryNo;
            tmpInfo.OurFaxNo = info.OurFaxNo;

            tmpInfo.AggregateAmount = info.AggregateAmount;
            
            // Attachments and product lines are copied item by item with their own Copy methods,
            // so the new bill can change them without affecting the source.
            if (info.AttachmentInfos != null)
                tmpInfo.AttachmentInfos =
                    new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));

            // ProdNos is copied only when the source has product lines. Otherwise the new bill
            // keeps the empty list from New.
            if (info.ProdInfos != null)
            {
                tmpInfo.ProdInfos =
                    new List<ProdInfoOfReceiverBillInfo>(
                        info.ProdInfos.ToList().Select(ProdInfoOfReceiverBillInfo.Copy));
                if (info.ProdNos != null)
                    tmpInfo.ProdNos = new List<String>(info.ProdNos);
            }
            return tmpInfo;
        }

        /// <summary>
        ///     通过采购订单新建一个收货单
        /// </summary>
        /// <param name="info"> </param>
        /// <returns> </returns>
        public static ReceiverBillInfo Copy(PurchaseOrderBillInfo info)
        {
            // Maps a purchase order onto a new receipt. The order's delivery province and city
            // fill the Receiver fields, and its ContractTerms become Remarks. InvoiceNo is not
            // carried over.
            var tmpInfo = New();
            tmpInfo.SupplierInfo = info.SupplierInfo;
            tmpInfo.SupplierName = info.SupplierName;
            tmpInfo.SupplierContacterName = info.SupplierContacterName;
            tmpInfo.SupplierMobie = info.SupplierMobie;
            tmpInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            tmpInfo.SupplierTelNo = info.SupplierTelNo;
            tmpInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            tmpInfo.SupplierFaxNo = info.SupplierFaxNo;
            tmpInfo.SupplierEmail = info.SupplierEmail;

            // "发货方"
            tmpInfo.ReceiverProvinceCode = info.DeliveryProvinceCode;
            tmpInfo.ReceiverProvinceText = info.DeliveryProvinceText;
            tmpInfo.ReceiverCityCode = info.DeliveryCityCode;
            tmpInfo.ReceiverCityText = info.DeliveryCityText;

            tmpInfo.DeliveryMode = info.DeliveryMode;
            tmpInfo.DeliveryAddress = info.DeliveryAddress;

            tmpInfo.IsInvoced = info.IsInvoced;
            tmpInfo.InvoiceType = info.InvoiceType;
            tmpInfo.PaymentMode = info.PaymentMode;
            tmpInfo.PaymentConvention = info.PaymentConvention;

            tmpInfo.ProjectName = info.ProjectName;
            tmpInfo.Remarks = info.ContractTerms;

            tmpInfo.OurName = info.OurName;
            tmpInfo.OurContacterName = info.OurContacterName;
            tmpInfo.OurIsMr = info.OurIsMr;
            tmpInfo.OurEmail = info.OurEmail;
            tmpInfo.OurTelCountryNo = info.OurTelCountryNo;
            tmpInfo.OurTelNo = info.OurTelNo;
            tmpInfo.OurMobie = info.OurMobie;
            tmpInfo.OurFaxCountryNo = info.OurFaxCountryNo;
            tmpInfo.OurFaxNo = info.OurFaxNo;


            tmpInfo.AggregateAmount = info.AggregateAmount;

            // Unlike the receipt-to-receipt copy there is no null check here, so the order must
            // have a non-null AttachmentInfos.
            tmpInfo.AttachmentInfos =
                new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));

            if (info.ProdInfos != null)
            {
                tmpInfo.ProdInfos =
                    new List<ProdInfoOfReceiverBillInfo>(
                        info.ProdInfos.ToList().Select(ProdInfoOfReceiverBillInfo.Copy));
                if (info.ProdInfos != null)
                    tmpInfo.ProdNos = new List<String>(info.ProdNos);
            }

            // Links the new receipt to the purchase order as its superior bill.
            tmpInfo.SuperiorInfo = info;
            return tmpInfo;
        }

        /// <summary>
        /// Static, so it is shared by every ReceiverBillInfo. It decides whether the ProdInfos
        /// setter fills UIProdInfos or leaves that to LoadObservableCollection.
        /// </summary>
        public static bool IsAsync = true;

        #endregion
    }
}
