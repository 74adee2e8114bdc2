/*
 * Holds a supplier quote bill for data binding and storage, with change notification on most
 * settable properties. Product lines are kept twice: setting ProdInfos replaces UIProdInfos with
 * an ObservableCollection copy, the add, remove and replace methods edit only UIProdInfos, and
 * ResetObservableCollection writes UIProdInfos back into ProdInfos and rebuilds ProdNos. New
 * starts an empty quote dated today; one Copy clones an existing quote for the same supplier, and
 * the other fills a quote from an inquiry bill and links that inquiry as SuperiorInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 报价单
    /// </summary>
    public class QuoteBillInfo : BillInfoWithProd<ProdInfoOfQuote>
    {
        private IList<AttachmentInfoOfBill> _attachmentInfos;
        /// <summary>
        /// 附件
        /// </summary>
        public override IList<AttachmentInfoOfBill> AttachmentInfos
        {
            get { return _attachmentInfos; }
            set
            {
                _attachmentInfos = value;
                NotifyOfPropertyChange(() => AttachmentInfos);
            }
        }

        private string _supplierCustomNo;
        /// <summary>
        /// 供应商自定义编号
        /// </summary>
        public string SupplierCustomNo
        {
            get { return _supplierCustomNo; }
            set
            {
                _supplierCustomNo = value;
                NotifyOfPropertyChange(() => SupplierCustomNo);
            }
        }

        private string _deliveryMode;
        /// <summary>
        /// 交货方式
        /// </summary>
        public string DeliveryMode
        {
            get { return _deliveryMode; }
            set
            {
                _deliveryMode = value;
                NotifyOfPropertyChange(() => DeliveryMode);
            }
        }

        private string _paymentMode;
        /// <summary>
        /// 付款方式
        /// </summary>
        public string PaymentMode
        {
            get { return _paymentMode; }
            set
            {
                _paymentMode = value;
                NotifyOfPropertyChange(() => PaymentMode);
            }
        }

        private string _paymentConvention;
        /// <summary>
        /// 付款约定
        /// </summary>
        public string PaymentConvention
        {
            get { return _paymentConvention; }
            set
            {
                _paymentConvention = value;
                NotifyOfPropertyChange(() => PaymentConvention);
            }
        }

        private string _invoiceType;
        /// <summary>
        /// 发票类型
        /// </summary>
        public string InvoiceType
        {
            get { return _invoiceType; }
            set
            {
                _invoiceType = value;
                NotifyOfPropertyChange(() => InvoiceType);
            }
        }

        public string SupplierFormatContacterName
        {
            get
            {
                // Appends the first suffix when SupplierIsMr is true and the second otherwise; a
                // null contact name leaves only the suffix with its leading space.
                return this.SupplierContacterName + (this.SupplierIsMr ? " 先生" : " 女士");  
            }
        }

        public LightBillInfo SuperiorInfo { get; set; }

        private string _prodnos = string.Empty;

        public string ProdNos
        {
            get
            {
                // Starts empty and the getter turns null into an empty string, so
                // ResetObservableCollection can append to it without a null check.
                return _prodnos ?? string.Empty;
            }
            set
            {
                _prodnos = value;
                NotifyOfPropertyChange(() => ProdNos);
            }
        }
        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="prodInfos"></param>
        public void AddProdInfos(IList<ProdInfo> prodInfos)
        {
            // A null list is ignored; each product goes through the private AddProdInfo, which
            // appends a copy and skips null entries.
            if (prodInfos == null)
            {
                return;
            }

            foreach (var info in prodInfos)
            {
                AddProdInfo(info);
            }
        }

        /// <summary>
        /// Index -1 appends; any other value inserts the ProdInfoOfQuote.Copy result at that
        /// position, so the index must lie between 0 and the count of UIProdInfos or Insert throws.
        /// </summary>
        private void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            if (prodInfo == null)
            {
                return;
            }

            if (insertIndex == -1)
            {
                UIProdInfos.Add(ProdInfoOfQuote.Copy(prodInfo));
            }
            else
            {
                UIProdInfos.Insert(insertIndex, ProdInfoOfQuote.Copy(prodInfo)); 
            }  
            
        }


        public void AddProdInfo(ProdInfoOfQuote currentProdInfo)
        {
            // Unlike the private overload, this adds the given instance itself with no copy and no
            // null check.
            UIProdInfos.Add(currentProdInfo);
        }

        public void RemoveProdInfo(ProdInfoOfQuote currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                return;
            }

            UIProdInfos.Remove(currentProdInfo);
        }

        public void ReplaceProdInfo(ProdInfoOfQuote currentProdInfo, ProdInfo prodInfo)
        {
            if (currentProdInfo == null || prodInfo == null)
            {
                return;
            }

            // The position is read before removal so the replacement lands where the old line was:
            // for lines a, b, c, replacing b gives index 1, removal leaves a, c, and insertion
            // gives a, new, c. If currentProdInfo is not in UIProdInfos, IndexOf returns -1 and
            // the copy is appended instead.
            var index = UIProdInfos.IndexOf(currentProdInfo);
            RemoveProdInfo(currentProdInfo);
            AddProdInfo(prodInfo, index);
        }

        /// <summary>
        /// The collection the UI edits; setting it directly raises no notification, but the
        /// ProdInfos setter replaces it and notifies.
        /// </summary>
        public IList<ProdInfoOfQuote> UIProdInfos { get; set; }

        public string ProdAbstract
        {
            get
            {
                if (this.ProdInfos == null || this.ProdInfos.Count == 0)
                {
                    return string.Empty;
                }

                // For a first product Bolt and three lines this gives "Bolt等 3项"; it reads
                // ProdInfos, so UI edits show only after ResetObservableCollection.
                return this.ProdInfos[0].ProdName + "等 " + this.ProdInfos.Count + "项";
            }
        }

        private IList<ProdInfoOfQuote> _prodInfos;

        public override IList<ProdInfoOfQuote> ProdInfos
        {
            get { return _prodInfos; }
            set
            {
                _prodInfos = value;
                NotifyOfPropertyChange(() => ProdInfos);

                // Setting null keeps the previous UIProdInfos, so the two can differ until a
                // non-null list is set.
                if (_prodInfos == null)
                {
                    return;
                }

                // The ObservableCollection copies the list's items into its own storage, so later
                // UI adds and removals reach ProdInfos only through ResetObservableCollection.
                UIProdInfos = new ObservableCollection<ProdInfoOfQuote>(_prodInfos);
                NotifyOfPropertyChange(() => UIProdInfos);
            }
        }

        /// <summary>
        /// 把 observablecollection 中移除的对象从list 中同时移除，不然序列化时，会把整个对象一起序列化
        /// </summary>
        public override void ResetObservableCollection()
        {
            // ProdInfos must be non-null here or Clear throws; New leaves it set. Lines are
            // written back in UI order.
            ProdInfos.Clear();
            ProdNos = string.Empty;
            foreach (var info in UIProdInfos)
            {
                ProdInfos.Add(info);
                ProdNos += string.Format(",{0}", info.ProdNo);
            }

            // Numbers are joined with leading commas and then trimmed: lines P1 and P2 give
            // ",P1,P2" and then "P1,P2"; no lines give an empty string.
            ProdNos = ProdNos.TrimStart(',');
        }

        private DateTime? _priceExpiryDate;

        public DateTime? PriceExpiryDate
        {
            get { return _priceExpiryDate; }
            set
            {
                _priceExpiryDate = value;
                NotifyOfPropertyChange(() => PriceExpiryDate);
            }
        }

        private long? _deliveryDays;
        public long? DeliveryDays
        {
            get { return _deliveryDays; }
            set
            {
                _deliveryDays = value;
                NotifyOfPropertyChange(() => DeliveryDays);
            }
        }

        private string _quoteDesc;
        public string QuoteDesc
        {
            get { return _quoteDesc; }
            set
            {
                _quoteDesc = value;
                NotifyOfPropertyChange(() => QuoteDesc);
            }
        }

        private DateTime? _quoteDate;

        private bool _supplierIsMr;
        public bool SupplierIsMr
        {
            get { return _supplierIsMr; }
            set
            {
                _supplierIsMr = value;
                NotifyOfPropertyChange(() => SupplierIsMr);
            }
        }

        private bool _isSupplierSaved;

        public bool IsSupplierSaved
        {
            get { return _isSupplierSaved; }
            set
            {
                _isSupplierSaved = value;
                NotifyOfPropertyChange(() => IsSupplierSaved);
            }
        }

        private string _status;
        public string Status
        {
            // A null status reads as "未订购".
            get { return _status ?? "未订购"; }
            set
            {
                _status = value;
                NotifyOfPropertyChange(() => Status);
            }
        }

        /// <summary>
        /// 报价日期
        /// </summary>
        public DateTime? QuoteDate
        {
            get { return _quoteDate; }
            set
            {
                _quoteDate = value;
                NotifyOfPropertyChange(() => QuoteDate);
            }
        }

        public string ProdName { get; set; }

        public string ProdCustomNo { get; set; }

        private string _inquireTitle;

        public string InquireTitle
        {
            get { return _inquireTitle; }

            set 
            { 
                _inquireTitle = value;
                NotifyOfPropertyChange(() => InquireTitle);
            }
        }


        /// <summary>
        /// FK_INQUIRE_BILL_NO, HasRead and SubordinateInfos are plain auto-properties and raise no
        /// change notification.
        /// </summary>
        public string FK_INQUIRE_BILL_NO { get; set; }

        public bool HasRead { get; set; }

        public IList<PurchaseOrderBillInfo> SubordinateInfos { get; set; }


        /// <summary>
        /// 新建报价单
        /// </summary>
        /// <returns></returns>
        public static QuoteBillInfo New()
        {
            // QuoteDate is today's date without a time part, SupplierIsMr defaults to true, and
            // the empty lists let the add methods and ResetObservableCollection run without null
            // checks.
            var inquireInfo = new QuoteBillInfo
                                  {
                                      QuoteDate = DateTime.Today,
                                      ProdInfos = new List<ProdInfoOfQuote>(),
                                      AttachmentInfos = new List<AttachmentInfoOfBill>(),
                                      SupplierIsMr = true
                                  };

            return inquireInfo;
        }
        /// <summary>
        /// 根据已有信息新建报价单
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuoteBillInfo Copy(QuoteBillInfo info)
        {
            // Supplier link, contact details, description, delivery days, attachments and product
            // lines are carried over; Id, BillNo, status and the payment and delivery terms are
            // not, and QuoteDate becomes today through New.
            var newQuote = QuoteBillInfo.New();
            newQuote.SuperiorInfo = info.SuperiorInfo;
            newQuote.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;
            newQuote.SupplierInfo = info.SupplierInfo;
            newQuote.SupplierName = info.SupplierName;
            newQuote.SupplierTelCountryNo = info.SupplierTelCountryNo;
            newQuote.SupplierTelNo = info.SupplierTelNo;
            newQuote.SupplierMobie = info.SupplierMobie;
            newQuote.SupplierContacterName = info.SupplierContacterName;
            newQuote.SupplierIsMr = info.SupplierIsMr;
            newQuote.SupplierEmail = info.SupplierEmail;
            newQuote.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            newQuote.SupplierFaxNo = info.SupplierFaxNo;
            newQuote.QuoteDesc = info.QuoteDesc;
            // The price expiry date is cleared rather than copied.
            newQuote.PriceExpiryDate = null;
            newQuote.DeliveryDays = info.DeliveryDays;

            if (info.AttachmentInfos != null)
            {
                newQuote.AttachmentInfos =
                    new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));
            }

            if (info.ProdInfos != null)
            {
                // Each line goes through ProdInfoOfQuote.Copy into a new list, and the ProdInfos
                // setter rebuilds UIProdInfos from it.
                newQuote.ProdInfos =
                    new List<ProdInfoOfQuote>(info.ProdInfos.ToList().Select(ProdInfoOfQuote.Copy));
                if (info.ProdInfos != null)
                {
                    newQuote.ProdNos = info.ProdNos;
                }
            }

            // Adds each line's Amount onto the AggregateAmount the new quote starts with, so lines
            // of 10 and 15 add 25; when info has no product lines the loop runs over New's empty
            // list and adds nothing.
            foreach (var prodInfo in newQuote.ProdInfos)
            {
                newQuote.AggregateAmount += prodInfo.Amount;
            }

            return newQuote;
        }
        /// <summary>
        /// 把in 的数据复制到modify 中
        /// </summary>
        /// <param name="info"></param>
        /// <param name="modify">如果为null，直接新建</param>
        /// <returns></returns>
        public static QuoteBillInfo Copy(InquireBillInfo info, QuoteBillInfo modify = null)
        {
            // When modify is given it is filled in place and returned with all its other fields
            // kept; otherwise a quote from New is filled. Only SuperiorInfo, InquireTitle, the
            // product lines and ProdNos come from the inquiry, and AggregateAmount is not
            // recalculated here.
            var quote = modify;
            if (modify == null)
            {
                quote = QuoteBillInfo.New();
            }
            quote.SuperiorInfo = info;
            quote.InquireTitle = info.BillTitle;
            if (info.ProdInfos != null)
            {
                // If the inquiry has no product lines, modify keeps its existing lines and
                // ProdNos.
                quote.ProdInfos =
                    new List<ProdInfoOfQuote>(info.ProdInfos.ToList().Select(ProdInfoOfQuote.Copy));
                if (info.ProdInfos != null)
                {
                    quote.ProdNos = info.ProdNos;
                }
            }

            return quote;
        }
    }
}
