/*
 * Builds a side-by-side comparison of several supplier quotations that answer one inquiry, and
 * exports that comparison into an Excel template. LoadNewInfo starts from the quotation list in
 * AnotherInfo. It fetches the parent inquiry into CurrentInfo and the detail of each quotation,
 * then HandlePageData rebuilds the page. The page is a set of parallel per-column collections, one
 * entry per shown quotation in quote-date order, plus one row object per inquiry product whose
 * inner collections hold one cell per column. Lowest unit prices and the lowest total are flagged
 * after all columns are filled. Hiding a column removes its quotation from the working copy and
 * rebuilds, while showing all reloads from AnotherInfo. A quotation's supplier can also be added
 * to the local supplier list and linked back to the quotation.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Entity.ProductInfo;
using Quabevo.Data.Service.Interface;
using Quabevo.Data.Service.Interface.InquiryAndQuotation;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.CustomOutPut;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.InquiryAndQuotation;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AttachmentInfo = Quabevo.Data.Entity.InquiryAndQuotation.AttachmentInfo;

namespace Quabevo.View.InquiryAndQuotation.ViewModels
{
    /// <summary>
    /// CurrentInfo holds the inquiry being compared, and its SubordinateInfos hold the quotations
    /// currently shown as columns.
    /// </summary>
    internal class QuotationDetailViewModel : BillDetailViewModel<InquiryInfo, ProdInfoOfInquiry>, IQuotationDetailViewModel
    {
        #region Private Members
        private IInquiryInfoService _inquiryInfoService;
        private IQuotationInfoService _quotationInfoService;

        #endregion  

        #region Public Properties
        /// <summary>
        /// True when at least two columns are shown, so hiding one still leaves a column on the
        /// page.
        /// </summary>
        public bool ShowHideBtn 
        {
            get
            {
                return this.HeaderColunms.Count > 1;
            }
        }

        /// <summary>
        /// True when fewer columns are shown than Count. For example, with Count 4 and 3 columns
        /// shown, one quotation is hidden and the button appears.
        /// </summary>
        public bool ShowAllBtn 
        {
            get
            {
                return !(this.HeaderColunms.Count == this.Count);
            }
        }

        public int _count;
        /// <summary>
        /// Count is the number of quotations loaded from AnotherInfo, not the number shown.
        /// LoadNewInfo sets it, and HideWithHeader sets it again from AnotherInfo.
        /// </summary>
        public int Count
        {
            get {
                return _count;
            }
            set {
                _count = value;
                NotifyOfPropertyChange(() => this.Count);
            }
        }

        private bool _isEmpty;
        public bool IsEmpty
        {
            get { return _isEmpty; }
            set { _isEmpty = value; NotifyOfPropertyChange(() => this.IsEmpty); }
        }

        private bool _isHideSameRow;
        public bool IsHideSameRow
        {
            get { return _isHideSameRow; }
            set { _isHideSameRow = value; NotifyOfPropertyChange(() => this.IsHideSameRow); }
        }

        private bool _isHideEmptyRow;
        public bool IsHideEmptyRow
        {
            get { return _isHideEmptyRow; }
            set { _isHideEmptyRow = value; NotifyOfPropertyChange(() => this.IsHideEmptyRow); }
        }

        /// <summary>
        /// This collection and Amount, AmountBack, AmountFlag, QuoteDesc, QuoteDate, Attachments,
        /// Tax, Freight, ContacterName and ContacterPhone are parallel: index k in each refers to
        /// the same quotation. ExportToExcel reads them by that shared index.
        /// </summary>
        public ObservableCollection<BindingHeader> HeaderColunms { get; set; }

        /// <summary>
        /// Holds one entry per inquiry product, in inquiry order. Each entry's inner collections
        /// hold one cell per column, in the same order as HeaderColunms.
        /// </summary>
        public ObservableCollection<BindingProdInfo> BindingProdInfo { get; set; }

        public ObservableCollection<string> Amount { get; set; }
        /// <summary>
        /// Numeric totals behind the formatted Amount strings, kept so the lowest total can be
        /// found.
        /// </summary>
        public ObservableCollection<decimal> AmountBack { get; set; }

        public ObservableCollection<string> QuoteDesc { get; set; }

        public ObservableCollection<string> QuoteDate { get; set; }

        /// <summary>
        /// Each entry is the attachment list of the quotation in that column.
        /// </summary>
        public ObservableCollection<IList<AttachmentInfo>> Attachments { get; set; }

        public ObservableCollection<string> Tax { get; set; }

        public ObservableCollection<string> Freight { get; set; }

        public ObservableCollection<string> ContacterName { get; set; }

        public ObservableCollection<string> ContacterPhone { get; set; }

        /// <summary>
        /// Filled only after all totals are known, with one flag per column marking the lowest
        /// total.
        /// </summary>
        public ObservableCollection<bool> AmountFlag { get; set; }

        #endregion

        #region Constructors
        public QuotationDetailViewModel(IInquiryInfoService inquiryInfoService, IQuotationInfoService quotationInfoService)
        {
            this._inquiryInfoService = inquiryInfoService;
            this._quotationInfoService = quotationInfoService;

            this.HeaderColunms = new ObservableCollection<BindingHeader>();
            this.BindingProdInfo = new ObservableCollection<BindingProdInfo>();
            this.Amount = new ObservableCollection<string>();
            this.AmountBack = new ObservableCollection<decimal>();
            this.AmountFlag = new ObservableCollection<bool>();
            this.QuoteDesc = new ObservableCollection<string>();
            this.QuoteDate = new ObservableCollection<string>();
            this.Tax = new ObservableCollection<string>();
            this.Freight = new ObservableCollection<string>();
            this.Attachments = new ObservableCollection<IList<AttachmentInfo>>();
            this.ContacterName = new ObservableCollection<string>();
            this.ContacterPhone = new ObservableCollection<string>();

        }
        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnViewLoaded(object view)
        {

        }

        #region Public Methods
        /// <summary>
        /// Runs the fetch sequence inquiry list, then inquiry detail, then each quotation's detail,
        /// and stops at the first failure before touching the page collections.
        /// </summary>
        public override void LoadNewInfo()
        {
            if (this.AnotherInfo == null)
                return;
            // The cast keeps the same list instance, so replacing entries below also replaces them
            // inside AnotherInfo. Any other type of AnotherInfo leaves the view unchanged.
            IList<QuotationInfo> quotationInfos = this.AnotherInfo as IList<QuotationInfo>;
            if (quotationInfos != null)
            {
                QuabevoListInquireResponseInfo responseInfo = new QuabevoListInquireResponseInfo();
                List<InquiryInfo> inquiryInfos = this._inquiryInfoService.GetInquireInfos(out responseInfo);
                // Each service call reports failure through ErrMsg. A non-empty message sets the
                // container's network-error flag and returns; each success clears the flag again.
                if (responseInfo.ErrMsg.IsNotNullOrEmpty())
                {
                    ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = true;
                    return;
                }
                ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = false;
                // Only the first quotation's SuperiorInquiryId is used to pick the parent inquiry
                // for the whole list.
                InquiryInfo inquiryModel = inquiryInfos.FirstOrDefault(x => x.InquiryId == quotationInfos[0].SuperiorInquiryId);
                QuabevoDetailInquireResponseInfo responseInfo2 = new QuabevoDetailInquireResponseInfo();
                this.CurrentInfo = this._inquiryInfoService.GetMirror(inquiryModel, out responseInfo2);
                if (responseInfo2.ErrMsg.IsNotNullOrEmpty())
                {
                    ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = true;
                    return;
                }
                ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = false;
                for (int j = 0; j < quotationInfos.Count; j++)
                {
                    QuabevoDetailQuotationResponseInfo responseInfo3 = new QuabevoDetailQuotationResponseInfo();
                    // Each quotation is replaced in place by what GetMirror returns, and
                    // HandlePageData reads these replaced entries.
                    quotationInfos[j] = this._quotationInfoService.GetMirror(quotationInfos[j], out responseInfo3);
                    if (responseInfo3.ErrMsg.IsNotNullOrEmpty())
                    {
                        ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = true;
                        return;
                    }
                    ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = false;
                }
                // A new list is used so that HideWithHeader removes from this copy, while
                // AnotherInfo still holds every quotation for ShowAllHeader.
                this.CurrentInfo.SubordinateInfos = new List<QuotationInfo>(quotationInfos);
                Count = this.CurrentInfo.SubordinateInfos.Count;
                HandlePageData();
            }
        }

        /// <summary>
        /// The collection instances never change, so these notifications are what make bindings
        /// re-read them. ShowHideBtn and ShowAllBtn have no setter and are refreshed only here.
        /// </summary>
        public void NotifyPageData()
        {
            NotifyOfPropertyChange(() => this.HeaderColunms);
            NotifyOfPropertyChange(() => this.Amount);
            NotifyOfPropertyChange(() => this.AmountFlag);
            NotifyOfPropertyChange(() => this.QuoteDesc);
            NotifyOfPropertyChange(() => this.QuoteDate);
            NotifyOfPropertyChange(() => this.Tax);
            NotifyOfPropertyChange(() => this.Freight);
            NotifyOfPropertyChange(() => this.ContacterName);
            NotifyOfPropertyChange(() => this.ContacterPhone);
            NotifyOfPropertyChange(() => this.ShowHideBtn);
            NotifyOfPropertyChange(() => this.ShowAllBtn);
            NotifyOfPropertyChange(() => this.Count);
        }

        /// <summary>
        /// Empties every page collection before a rebuild. The product row objects are dropped, not
        /// cleared, and new ones are made in HandlePageData.
        /// </summary>
        public void ClearPageData()
        {
            this.HeaderColunms.Clear();
            this.BindingProdInfo.Clear();
            this.Amount.Clear();
            this.AmountBack.Clear();
            this.AmountFlag.Clear();
            this.QuoteDesc.Clear();
            this.QuoteDate.Clear();
            this.Tax.Clear();
            this.Freight.Clear();
            this.Attachments.Clear();
            this.ContacterName.Clear();
            this.ContacterPhone.Clear();
        }

        /// <summary>
        /// Rebuilds the whole page from CurrentInfo. It creates the product rows, fills one column
        /// per quotation, sets the price flags, then raises notifications.
        /// </summary>
        public void HandlePageData()
        {
            this.ClearPageData();
            // With no quotations the collections stay empty, but the notifications and the list
            // lookup still run.
            if (this.CurrentInfo.SubordinateInfos != null && this.CurrentInfo.SubordinateInfos.Count > 0)
            {
                // Product labels are numbered from 1. For example, the second product gets the
                // "Prod" language text followed by "2：".
                int index = 1;
                foreach (var prod in this.CurrentInfo.UIProdInfos)
                {
                    BindingProdInfo binding = new BindingProdInfo()
                    {
                        ProdNo = prod.ProdCustomNo,
                        ProdName = prod.ProdName,
                        Count = (prod.Quantity.HasValue ? prod.Quantity.ToString() : "0"),
                        DescItem = prod.DescItem,
                        ProdUnit = prod.Unit,
                        Index = ScreenViewModel.GetLanguageValue("Prod") + index + "：",
                        Amount = new ObservableCollection<string>(),
                        Remarks = new ObservableCollection<string>(),
                        UnitPrice = new ObservableCollection<string>(),
                        UnitPriceBack = new ObservableCollection<decimal>(),
                        UnitPriceFlag = new ObservableCollection<bool>(),
                        DeliveryDays = new ObservableCollection<string>(),
                        PriceExpiryDate = new ObservableCollection<string>(),
                        ShipDate = new ObservableCollection<string>(),
                        Quantity = new ObservableCollection<string>(),
                        Unit = new ObservableCollection<string>(),
                    };
                    this.BindingProdInfo.Add(binding);
                    index++;
                }
                // If the supplier call returns nothing, the list stays empty and every column is
                // marked as a supplier that does not exist yet.
                var responseInfo = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetAll();
                IList<SupplierInfo> allSuppliers = new List<SupplierInfo>();
                if (responseInfo != null && responseInfo.Infos != null)
                {
                    allSuppliers = responseInfo.Infos;
                }
                // Ascending QuoteDate sets the column order, and every parallel collection and
                // per-product cell follows it.
                IOrderedEnumerable<QuotationInfo> infos = CurrentInfo.SubordinateInfos.OrderBy(p => p.QuoteDate);

                foreach (var qutationInfo in infos)
                {
                    // Viewing the comparison marks each unread quotation as read, both on the
                    // object and through SetReadFlag.
                    if (!qutationInfo.HasRead)
                    {
                        qutationInfo.HasRead = true;
                        this._quotationInfoService.SetReadFlag(qutationInfo);
                    }
                    // Existence is decided only by an exact supplier-name match.
                    bool isSupplierExist = allSuppliers.Any(x => x.SupplierName == qutationInfo.SupplierName);
                    // Index stores the QuotationId, which HideWithHeader and CoreAddToLocal use to
                    // find the quotation behind a column.
                    this.HeaderColunms.Add(new BindingHeader() { Name = qutationInfo.SupplierName, Index = qutationInfo.QuotationId, IsExist = isSupplierExist });
                    decimal amount = 0;
                    int count = this.CurrentInfo.UIProdInfos.Count;
                    // Products are matched by QuabevoProdId and kept in the inquiry's product
                    // order, so BindingProdInfo[i] lines up with CurrentInfo.UIProdInfos[i].
                    for (int i = 0; i < count; i++)
                    {
                        // If a quotation has several lines with the same QuabevoProdId, only the
                        // first is used. Lines for products that are not in the inquiry are never
                        // shown.
                        ProdInfoOfQuotation prod = qutationInfo.UIProdInfos.FirstOrDefault(x => x.QuabevoProdId == this.CurrentInfo.UIProdInfos[i].QuabevoProdId);
                        // A quotation with no line for this product adds empty cells to this row
                        // and adds nothing to the supplier's total.
                        if (prod != null)
                        {
                            this.BindingProdInfo[i].Quantity.Add(prod.Quantity.HasValue ? prod.Quantity.ToString() : "0");
                            this.BindingProdInfo[i].Unit.Add(prod.Unit);
                            this.BindingProdInfo[i].UnitPrice.Add(prod.UnitPrice.HasValue ? prod.UnitPrice.Value.ToString() : "0");
                            // A missing unit price is shown as "0" and stored as 0, so the flag
                            // pass below treats it as unpriced.
                            this.BindingProdInfo[i].UnitPriceBack.Add(prod.UnitPrice.HasValue ? prod.UnitPrice.Value : 0);
                            // N2 gives two decimals with the current culture's grouping. For
                            // example, 1234.5 becomes "1,234.50" under comma grouping.
                            this.BindingProdInfo[i].Amount.Add(string.Format("{0}", prod.Amount.ToString("N2")));
                            // Validity is shown as a range from the quotation's QuoteDate to the
                            // line's PriceExpiryDate, both as yyyy.MM.dd. Without an expiry the
                            // cell is empty.
                            this.BindingProdInfo[i].PriceExpiryDate.Add(prod.PriceExpiryDate.HasValue ? qutationInfo.QuoteDate.ToString("yyyy.MM.dd") + "-" + prod.PriceExpiryDate.Value.ToString("yyyy.MM.dd") : string.Empty);
                            this.BindingProdInfo[i].ShipDate.Add(prod.ShipDate.ToString());
                            this.BindingProdInfo[i].Remarks.Add(string.IsNullOrEmpty(prod.Remarks) ? string.Empty : prod.Remarks.Replace("\r\n", " "));
                            amount += prod.Amount;
                        }
                        else
                        {
                            this.BindingProdInfo[i].Quantity.Add(string.Empty);
                            this.BindingProdInfo[i].Unit.Add(string.Empty);
                            this.BindingProdInfo[i].UnitPrice.Add(string.Empty);
                            // A product the quotation does not cover stores 0 here, which the flag
                            // pass counts the same as an unpriced line.
                            this.BindingProdInfo[i].UnitPriceBack.Add(0);
                            this.BindingProdInfo[i].Amount.Add(string.Empty);
                            this.BindingProdInfo[i].PriceExpiryDate.Add(string.Empty);
                            this.BindingProdInfo[i].ShipDate.Add(string.Empty);
                            this.BindingProdInfo[i].Remarks.Add(string.Empty);
                        }
                    }
                    // The column total is the sum of the line Amounts for the products this
                    // quotation covers.
                    this.Amount.Add(amount.ToString("N2"));
                    this.AmountBack.Add(amount);
                    this.QuoteDesc.Add(string.IsNullOrEmpty(qutationInfo.Remarks) ? string.Empty : qutationInfo.Remarks.Replace("\r\n", " "));
                    this.QuoteDate.Add(qutationInfo.QuoteDate.ToString("yyyy.MM.dd"));

                    // The rate with a percent sign is shown only when TaxFlag is "1" and a rate is
                    // present, so rate 13 gives "13%". Every other case uses the same fixed text.
                    string tax = qutationInfo.TaxFlag == "1" ? (qutationInfo.TaxRate.HasValue ? qutationInfo.TaxRate.Value.ToString() + "%" : "否") : "否";
                    this.Tax.Add(tax);

                    this.Freight.Add(qutationInfo.HasFreight ? ScreenViewModel.GetLanguageValue("Yes") : ScreenViewModel.GetLanguageValue("No"));

                    this.Attachments.Add(qutationInfo.AttachmentInfos);

                    this.ContacterName.Add(qutationInfo.SupplierContacterName);
                    this.ContacterPhone.Add(qutationInfo.SupplierTelNo);
                }
                // The flag pass runs only after all columns are filled, because each product's
                // minimum needs every column's price.
                bool allIsPriced = true;
                foreach (var item in this.BindingProdInfo)
                {
                    var bools = item.UnitPriceBack.Where(p => p != 0);
                    // Zero prices are left out so an unpriced cell cannot be the minimum. For
                    // example, prices 12, 0, 10 give minimum 10 and flags false, false, true. With
                    // no non-zero price the minimum is 0 and every flag is false.
                    decimal minPrice = bools.Count() == 0 ? 0 : bools.Min();
                    for (int i = 0; i < item.UnitPriceBack.Count; i++)
                    {
                        // Ties are kept: every column whose price equals the minimum gets true.
                        if (item.UnitPriceBack[i] > minPrice)
                        {
                            item.UnitPriceFlag.Add(false);
                        }
                        else
                        {
                            if (item.UnitPriceBack[i] == 0)
                            {
                                item.UnitPriceFlag.Add(false);
                                // One zero price anywhere, including a product missing from a
                                // quotation, stops every total from being flagged below.
                                allIsPriced = false;
                            }
                            else
                            {
                                item.UnitPriceFlag.Add(true);
                            }
                        }
                    }
                }
                // AmountBack has one entry per column, and this block runs only with at least one
                // quotation, so Min always has input.
                decimal minAmount = AmountBack.Min();
                foreach (var item in AmountBack)
                {
                    // If any cell is unpriced, no total is flagged. Otherwise every column equal
                    // to the lowest total is flagged, so totals 500, 420, 420 flag the second and
                    // third.
                    if (allIsPriced == false || item > minAmount)
                    {
                        AmountFlag.Add(false);
                    }
                    else
                    {
                        AmountFlag.Add(true);
                    }
                }

            }
            // Notifications are raised only after all collections are complete, so bindings never
            // see a partly filled page.
            this.NotifyPageData();
            this.HandleOtherModelStatus(this.CurrentInfo.BillNo);
        }

        /// <summary>
        /// Reloads from AnotherInfo, which fetches the inquiry and every quotation again and
        /// restores hidden columns.
        /// </summary>
        public void ShowAllHeader()
        {
            this.LoadNewInfo();
        }

        public void HideWithHeader(BindingHeader header)
        {
            // SingleOrDefault throws if two shown quotations share a QuotationId. With no match,
            // nothing changes.
            QuotationInfo quotationInfo = this.CurrentInfo.SubordinateInfos.SingleOrDefault(p => p.QuotationId == header.Index);
            if (quotationInfo != null)
            {
                // Only the working copy loses the quotation; AnotherInfo keeps it.
                this.CurrentInfo.SubordinateInfos.Remove(quotationInfo);
                // Count keeps the full number of quotations before the rebuild because ShowAllBtn
                // and ShowHideBtn are read when NotifyPageData runs.
                Count = ((IList<QuotationInfo>)this.AnotherInfo).Count;
                this.HandlePageData();
            }

        }

        /// <summary>
        /// The success message is shown only when a quotation matched the header.
        /// </summary>
        public void AddToLocal(BindingHeader header)
        {
            var quotationInfo = CoreAddToLocal(header);
            if (quotationInfo == null)
                return;
            MessagePopUpPanel.Show("AddedSuccessfully");
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Links the column's quotation to a local supplier, creating and saving that supplier
        /// first when a lookup by name finds none. Returns null when no shown quotation matches the
        /// header.
        /// </summary>
        private QuotationInfo CoreAddToLocal(BindingHeader header)
        {
            QuotationInfo quotationInfo = this.CurrentInfo.SubordinateInfos.FirstOrDefault(p => p.QuotationId == header.Index);
            if (quotationInfo == null)
                return null;
            SupplierInfo newSupplier = null;
            // The lookup uses only the supplier name. A supplier it finds is linked as returned,
            // without being saved again.
            QuabevoSupplierDetailResponse resposne = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetDetailByName(quotationInfo.SupplierName);
            if (resposne != null)
            {
                newSupplier = resposne.Info;
            }
            // The new supplier is built from the quotation's supplier fields, with one contact and
            // an empty product list.
            if (newSupplier == null)
            {
                newSupplier = new SupplierInfo();
                newSupplier.SupplierName = quotationInfo.SupplierName;
                newSupplier.UserId = quotationInfo.SupplierUserId;
                newSupplier.MemberId = quotationInfo.SupplierMemberId;
                newSupplier.AvailableProds = new List<ProdInfo>();
                ContacterInfo info = ContacterInfo.New();
                newSupplier.ContacterName = info.ContacterName = quotationInfo.SupplierContacterName;
                newSupplier.ContacterTelNo = info.TelNo = quotationInfo.SupplierTelNo;
                newSupplier.ContacterEmail = info.Email = quotationInfo.Email;
                newSupplier.ContacterInfos = new List<ContacterInfo>() { info };
                // SupplierNo is filled only when SaveNew returns a response. Otherwise the
                // quotation is linked with the number left as constructed.
                QuabevoAddResponse response = QuabevoRequestInfo.QuabevoSupplierRequestInfo.SaveNew(newSupplier);
                if (response != null)
                {
                    newSupplier.SupplierNo = response.PrimaryNo;
                }
                // Asks the supplier list to reload so the newly saved supplier appears there.
                ClassFactory.GetInstance<INormalSupplierListManagerViewModel>().SaftyInvoke(x => x.RetryLoadData());
            }
            // After this the quotation counts as saved and points at the supplier, whether it was
            // found or newly created.
            quotationInfo.FK_SUPPLIER_NO = newSupplier.SupplierNo;
            quotationInfo.SupplierInfo = newSupplier;
            quotationInfo.IsSupplierSaved = true;
            // Other columns from the same supplier name get the same IsExist value, so each of
            // them shows the supplier as present.
            header.IsExist = true;
            this.CheckSameSupplierState(header);
            return quotationInfo;
        }

        private void CheckSameSupplierState(BindingHeader header)
        {
            this.HeaderColunms.Where(x => x.Name == header.Name).Foreach(x => x.IsExist = header.IsExist);
        }


        /// <summary>
        /// Returns early when the inquiry list manager, its view or its source collection of
        /// inquiries is not available.
        /// </summary>
        private void HandleOtherModelStatus(string inquireBillNo)
        {
            var viewModel = ClassFactory.GetInstance<IInquiryListManagerViewModel>();
            if (viewModel.IsNull() || viewModel.InfoCollectionView.IsNull())
            {
                return;
            }
            ObservableCollection<InquiryInfo> collection = viewModel.InfoCollectionView.SourceCollection as ObservableCollection<InquiryInfo>;
            if (collection == null)
            {
                return;
            }
            InquiryInfo viewModel2 = collection.FirstOrDefault(tr => tr.BillNo == inquireBillNo);
        }

        /// <summary>
        /// Detail pages of this kind are hosted by the inquiry detail container.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<IContainerInquiryDetailManagerViewModel>();
            }
        }

        #endregion

        #region Export Excel
        protected override void SumAggregateAmount()
        {
        }

        public override string ExportExcelTemplatePath
        {
            get
            {
                return string.Format("{0}\\报价单导出模板.xls", ExcelHelper.TemplatePath);
            }
        }

        public override string ExportExcelDefaultName
        {
            get
            {
                // The default file name is built from the inquiry's bill title and today's date in
                // yyyyMMdd form.
                return string.Format("报价单-{0}-{1}", this.CurrentInfo.BillTitle, DateTime.Now.ToString("yyyyMMdd"));
            }
        }

        public override void Export()
        {
            // Export needs at least one shown quotation; otherwise a warning is shown and nothing
            // is written.
            if (this.CurrentInfo == null || this.CurrentInfo.SubordinateInfos == null || this.CurrentInfo.SubordinateInfos.Count == 0)
            {
                MessageDialogView.ShowWarning(base.SelfView, "对不起，没有相对应的询价单！", MessageDialogButton.OK);
                return;
            }
            // Counts only shown quotations, so hiding columns until at most 5 remain allows the
            // export.
            if (this.CurrentInfo != null && this.CurrentInfo.SubordinateInfos != null && this.CurrentInfo.SubordinateInfos.Count > 5)
            {
                MessageDialogView.ShowWarning(base.SelfView, "为了更好的进行报价对比，单次导出对比报价数上限5条，可隐藏部分报价后再导出。", MessageDialogButton.OK);
                return;
            }
            base.Export();
        }

        public override void ExportToExcel(IWorkbook template)
        {
            // The template is read at fixed positions: rows 2 and 4 for header cells, rows 12 to
            // 20 for per-quotation summaries, and product blocks from row 5. The k-th shown
            // quotation goes in column 2+k, and these rows and cells must already exist in the
            // template.
            ISheet sheet = template.GetSheetAt(0);
            //询价日期
            sheet.GetRow(2).Cells[2].SetCellValue(this.CurrentInfo.InquireDate);
            //询价单名称
            sheet.GetRow(2).Cells[4].SetCellValue(this.CurrentInfo.BillTitle);

            // Writes one column per shown quotation and reads each parallel collection at the same
            // index.
            for (int i = 0; i < this.HeaderColunms.Count; i++)
            {
                //供应商
                sheet.GetRow(4).Cells[2 + i].SetCellValue(this.HeaderColunms[i].Name);
                //汇总价
                sheet.GetRow(12).Cells[2 + i].SetCellValue(this.Amount[i]);
                //是否含税
                sheet.GetRow(14).Cells[2 + i].SetCellValue(this.Tax[i]);
                //运费
                sheet.GetRow(15).Cells[2 + i].SetCellValue(this.Freight[i]);
                //备注
                sheet.GetRow(16).Cells[2 + i].SetCellValue(this.QuoteDesc[i]);
                //报价时间
                sheet.GetRow(17).Cells[2 + i].SetCellValue(this.QuoteDate[i]);
                //联系人
                sheet.GetRow(19).Cells[2 + i].SetCellValue(this.ContacterName[i]);
                //联系人电话
                sheet.GetRow(20).Cells[2 + i].SetCellValue(this.ContacterPhone[i]);
            }
            // Each product uses a block of six rows: one label row followed by five value rows.
            int count = 6;
            int initialRowIndex = 5;
            // Blocks follow each other. For example, product 0 uses rows 5 to 10, product 1 rows
            // 11 to 16, and product 2 rows 17 to 22.
            for (int i = 0; i < this.BindingProdInfo.Count; i++)
            {
                //重置模板单元格样式
                if (i >= 1)
                {
                    int sourceRowIndex = 5;
                    for (int j = 0; j < count; j++)
                    {
                        // For the second and later products, template rows 5 to 10 are copied to
                        // the block's position before its cells are written, so the block gets the
                        // template's row layout.
                        sheet.GetRow(sourceRowIndex + j).CopyRowTo(initialRowIndex + j);
                    }
                }

                // The label cell joins the index label, product name, DescItem, inquired quantity
                // and unit.
                sheet.GetRow(initialRowIndex).Cells[1].SetCellValue(string.Format("{0}{1},{2} 采购{3}{4}", this.BindingProdInfo[i].Index, this.BindingProdInfo[i].ProdName, this.BindingProdInfo[i].DescItem, this.BindingProdInfo[i].Count, this.BindingProdInfo[i].ProdUnit));
                // Cells are written for each quotation; one without this product leaves its cells
                // empty, so every column stays under its supplier.
                for (int j = 0; j < this.BindingProdInfo[i].Amount.Count; j++)
                {
                    //单价
                    sheet.GetRow(initialRowIndex + 1).Cells[2 + j].SetCellValue(this.BindingProdInfo[i].UnitPrice[j]);
                    //总价
                    sheet.GetRow(initialRowIndex + 2).Cells[2 + j].SetCellValue(this.BindingProdInfo[i].Amount[j]);
                    //产品有效期
                    sheet.GetRow(initialRowIndex + 3).Cells[2 + j].SetCellValue(this.BindingProdInfo[i].PriceExpiryDate[j]);
                    //预计交期（天）
                    sheet.GetRow(initialRowIndex + 4).Cells[2 + j].SetCellValue(this.BindingProdInfo[i].ShipDate[j]);
                    //备注
                    sheet.GetRow(initialRowIndex + 5).Cells[2 + j].SetCellValue(this.BindingProdInfo[i].Remarks[j]);
                }
                // Moves to the start of the next product's six-row block.
                initialRowIndex += count;
            }
        }

        #endregion
    }
}
