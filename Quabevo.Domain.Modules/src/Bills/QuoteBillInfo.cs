/*
 * Models a quote bill whose product rows live in two lists: ProdInfos, which the factories set,
 * and UIProdInfos, an ObservableCollection rebuilt from it whenever ProdInfos is assigned. The
 * editing methods work on UIProdInfos and keep ProdNos, the list of product numbers, in step with
 * the rows they add or remove. ResetObservableCollection then writes the edited rows back into
 * ProdInfos. Use New(), or assign the lists, before editing, since the methods dereference ProdNos
 * and UIProdInfos without null checks. The Copy factories build a quote from an earlier quote or
 * from an inquiry bill.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 报价单，记录售前针对客户询价单的报价登记。一对一下推采购订单
    /// </summary>
    public class QuoteBillInfo : BillInfo
    {	
        private DateTime? _quoteDate;
        private IList<ProdInfoOfQuote> _prodInfos;
        /// <summary>
        /// Holds product numbers parallel to the rows added from catalogue products; rows added by
        /// hand through AddProdInfo(ProdInfoOfQuote) get no entry here.
        /// </summary>
        private IList<string> _prodNos;
        private bool _supplierIsMr;
        private bool _isSupplierSaved;

        public virtual string SupplierFormatContacterName
        {
            // Appends an honorific chosen by SupplierIsMr; a null contact name yields just the
            // honorific with its leading space.
            get { return SupplierContacterName + (SupplierIsMr ? " 先生" : " 女士"); }
        }

        public virtual LightBillInfo SuperiorInfo { get; set; }

        #region 报价与询价明细互相映射的联动

        public virtual IList<string> ProdNos
        {
            get { return _prodNos; }
            set
            {
                _prodNos = value;
                NotifyOfPropertyChange(() => ProdNos);
            }
        } 

        public virtual void AddProdInfos(IList<ProdInfo> prodInfos)
        {
            if (prodInfos == null) return;
            foreach (var item in prodInfos)
                AddProdInfo(item);
        }

        /// <summary>
        /// An insertIndex of -1 appends; any other value must be a valid position in UIProdInfos,
        /// or Insert throws.
        /// </summary>
        private void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            if (prodInfo == null) return;
            ProdNos.Add(prodInfo.ProdNo);
            if (insertIndex == -1)
                UIProdInfos.Add(ProdInfoOfQuote.Copy(prodInfo));
            else
                UIProdInfos.Insert(insertIndex, ProdInfoOfQuote.Copy(prodInfo));
        }

        /// <summary>
        /// 手动新增一条产品明细，没有ProdInfo的数据取值
        /// </summary>
        public virtual void AddProdInfo(ProdInfoOfQuote currentProdInfo)
        {
            UIProdInfos.Add(currentProdInfo);
        }

        public virtual void RemoveProdInfo(ProdInfoOfQuote currentProdInfo)
        {
            if (currentProdInfo == null) return;
            // Remove drops only the first equal product number, so duplicate products keep one
            // entry for each remaining row.
            ProdNos.Remove(currentProdInfo.ProdNo);
            UIProdInfos.Remove(currentProdInfo);
        }

        public virtual void ReplaceProdInfo(ProdInfoOfQuote currentProdInfo, ProdInfo prodInfo)
        {
            if (currentProdInfo == null || prodInfo == null) return;
            // The position is taken before removal so the new row lands in the same slot. With
            // rows A, B, C, replacing B gives index 1, removal leaves A, C, and inserting at 1
            // yields A, new, C. If currentProdInfo is not in the list, IndexOf gives -1 and the
            // new row is appended.
            int index = UIProdInfos.IndexOf(currentProdInfo);
            RemoveProdInfo(currentProdInfo);
            AddProdInfo(prodInfo, index);
        }

        #endregion

        #region 前端定义的明细

        public virtual IList<ProdInfoOfQuote> UIProdInfos { get; set; }
	
        public virtual string ProdAbstract
        {
            get
            {
                // Summarises the bill by its first row's product name, or "--" when there are no
                // rows.
                if (UIProdInfos != null && UIProdInfos.Count > 0)
                    return UIProdInfos[0].ProdName;
                return "--";
            } 
        }

        #endregion


        #region 前端报价明细

        public virtual IList<ProdInfoOfQuote> ProdInfos
        {
            get
            {
                return _prodInfos;
            }
            set
            {	
                _prodInfos = value;
                NotifyOfPropertyChange(() => ProdInfos);
                if (_prodInfos != null)
                {
                    // The ObservableCollection copies the items into a new list, so later edits to
                    // UIProdInfos do not reach ProdInfos until ResetObservableCollection runs.
                    // Assigning null leaves the previous UIProdInfos in place.
                    UIProdInfos = new ObservableCollection<ProdInfoOfQuote>(_prodInfos);
                    NotifyOfPropertyChange(() => UIProdInfos);
                }
            }
        }

        public override void ResetObservableCollection()
        {
            // Clears and refills in place, so ProdInfos keeps its identity and takes the row order
            // of UIProdInfos; both lists must be non-null.
            ProdInfos.Clear();
            foreach (ProdInfoOfQuote item in UIProdInfos)
            {
                ProdInfos.Add(item);
            }
        }
	    #endregion

        #region 报价单表头
        private DateTime? _priceExpiryDate;
        private long? _deliveryDays;
        private string _quoteDesc;

        /// <summary>
        /// 报价有效期
        /// </summary>
        public virtual DateTime? PriceExpiryDate
        {
            get { return _priceExpiryDate; }
            set
            {
                _priceExpiryDate = value;
                NotifyOfPropertyChange(() => PriceExpiryDate);
            }
        }

        /// <summary> 供应商到货期 </summary>
        public virtual long? DeliveryDays
        {
            get { return _deliveryDays; }
            set
            {
                _deliveryDays = value;
                NotifyOfPropertyChange(() => DeliveryDays);
            }
        }

        /// <summary>
        /// 报价说明
        /// </summary>
        public virtual string QuoteDesc
        {
            get { return _quoteDesc; }
            set
            {
                _quoteDesc = value;
                NotifyOfPropertyChange(() => QuoteDesc);
            }
        }

        #endregion

        #region 供应商信息

        /// <summary>
        /// 页面显示，供应商是否是男性
        /// </summary>
        public virtual bool SupplierIsMr
        {
            get { return _supplierIsMr; }
            set
            {
                _supplierIsMr = value;
                NotifyOfPropertyChange(() => SupplierIsMr);
            }
        }

        /// <summary>
        /// 是否已经保存供应商的信息
        /// </summary>
        public virtual bool IsSupplierSaved
        {
            get { return _isSupplierSaved; }
            set
            {
                _isSupplierSaved = value;
                NotifyOfPropertyChange(() => IsSupplierSaved);
            }
        }

        #endregion

        #region 其它属性

        public virtual string Status
        {
            get
            {
                // The quote counts as ordered once any purchase order has been pushed down from
                // it.
                if (SubordinateInfos != null && SubordinateInfos.Count > 0)
                    return "已订购";
                return "未订购";
            }
        }

        /// <summary>
        /// 报价日期
        /// </summary>
        public virtual DateTime? QuoteDate
        {
            get { return _quoteDate; }
            set
            {
                _quoteDate = value;
                NotifyOfPropertyChange(() => QuoteDate);
            }
        }

        /// <summary>
        /// 报价单是否已Read
        /// </summary>
        public virtual bool HasRead { get; set; }

        /// <summary>
        /// 下推的采购订单
        /// </summary>
        public virtual IList<PurchaseOrderBillInfo> SubordinateInfos { get; set; }

        #endregion

        public static QuoteBillInfo New()
        {
            // Assigning ProdInfos through its setter also creates an empty UIProdInfos, so the
            // editing methods can be called on the result straight away.
            var info = new QuoteBillInfo
                           {
                               QuoteDate = DateTime.Today,
                               ProdInfos = new List<ProdInfoOfQuote>(),
                               ProdNos = new List<string>(),
                               AttachmentInfos = new List<AttachmentInfoOfBill>(),
                               SupplierIsMr = true
                           };

            return info;
        }

        public static QuoteBillInfo Copy(QuoteBillInfo info)
        {
            // QuoteDate keeps today's date from New() rather than taking the source's date, and
            // HasRead and SubordinateInfos are not copied.
            var retInfo = New();
            retInfo.SuperiorInfo = info.SuperiorInfo;
            retInfo.SupplierInfo = info.SupplierInfo;
            retInfo.SupplierName = info.SupplierName;
            retInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            retInfo.SupplierTelNo = info.SupplierTelNo;
            retInfo.SupplierMobie = info.SupplierMobie;
            retInfo.SupplierContacterName = info.SupplierContacterName;
            retInfo.SupplierIsMr = info.SupplierIsMr;
            retInfo.SupplierEmail = info.SupplierEmail;
            retInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            retInfo.SupplierFaxNo = info.SupplierFaxNo;
            retInfo.QuoteDesc = info.QuoteDesc;
            // The expiry date is cleared instead of copied, so the new quote has none until one is
            // set.
            retInfo.PriceExpiryDate = null;
            retInfo.DeliveryDays = info.DeliveryDays;

            if (info.AttachmentInfos != null)
                retInfo.AttachmentInfos = new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));
            if (info.ProdInfos != null)
            {
                retInfo.ProdInfos = new List<ProdInfoOfQuote>(info.ProdInfos.ToList().Select(ProdInfoOfQuote.Copy));
                // Product numbers are copied only together with rows; a source with null ProdInfos
                // leaves the empty lists from New().
                if (info.ProdNos != null)
                    retInfo.ProdNos = new List<string>(info.ProdNos);
            }

            // Adds each copied row's Amount on top of AggregateAmount; for rows of 100 and 250,
            // the total grows by 350.
            foreach (var item in retInfo.ProdInfos)
            {
                retInfo.AggregateAmount += item.Amount;
            }

            return retInfo;
        }

        public static QuoteBillInfo Copy(InquireBillInfo info, QuoteBillInfo modify)
        {
            // Fills an existing quote when modify is given, otherwise a new one. The inquiry
            // becomes SuperiorInfo. Its rows and product numbers replace the quote's only when the
            // inquiry has rows, so a null ProdInfos leaves modify's rows untouched.
            QuoteBillInfo retInfo = modify;
            if (modify == null) retInfo = New();

            retInfo.SuperiorInfo = info;
            if (info.ProdInfos != null)
            {
                retInfo.ProdInfos = new List<ProdInfoOfQuote>(info.ProdInfos.ToList().Select(ProdInfoOfQuote.Copy));
                if (info.ProdNos != null)
                    retInfo.ProdNos = new List<string>(info.ProdNos.ToList().Select(x => x));
            }
            return retInfo;
        }

    }
}
