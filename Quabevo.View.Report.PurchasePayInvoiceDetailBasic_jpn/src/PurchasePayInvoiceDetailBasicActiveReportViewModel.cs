/*
 * Drives the purchase payment and invoice detail report: it offers bill-type filters, fetches rows
 * for the chosen dates, suppliers, orders and type, and exports them to a spreadsheet.
 * OnInitialize seeds empty lists and an empty export tuple, then selects the first bill-type
 * choice. InitTableData requests the data, fills each row's common Amount and Remarks from its
 * payment or invoice side, totals both sides, and stores the list and totals in _currentInfo.
 * ExportToXls hands that tuple to PrintDataFill, so an export run before any fetch yields no
 * detail rows and zero totals.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.PurchasePayInvoiceDetailBasic_jpn.CustomOutput;
using Quabevo.View.Report.ViewModels;
using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using System.Linq;
using Quabevo.Data.Service.Base;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity.ReportInfo;
using System.Windows;
using Quabevo.Data.Service;
using Quabevo.View.Interface.Infrastructure;

namespace Quabevo.View.Report.PurchasePayInvoiceDetailBasic_jpn
{
    public class PurchasePayInvoiceDetailBasicActiveReportViewModel : PurchaseActiveReportViewModel, IPurchasePayInvoiceDetailBasicActiveReportViewModel
    {
        public override string DataSources
        {
            get
            {
                return ScreenViewModel.GetLanguageValue("PurchaseOrderAndPaymentAndDeliveredInvoice");
            }
        }

        private IList<PurchasePayInvoiceDetailInfo> _list;

        public PurchasePayInvoiceDetailBasicActiveReportViewModel(object objects)
            : base()
        {
            ReportName = "PurchasePayInvoiceDetailBasic";
        }

        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name followed by the fixed report file name;
                // GetManifestResourceStream returns null when no such resource exists.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportPurchasePayInvoiceDetailBasic.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        /// <summary>
        /// Export payload, in the order PrintDataFill reads it: interval text, the rows, the
        /// payment total and the invoice total.
        /// </summary>
        private CommonTuple<string, IList<PurchasePayInvoiceDetailInfo>, decimal,decimal> _currentInfo;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Starts with an empty row list and default text and totals, so an export before the
            // first fetch still has a list to iterate.
            _currentInfo = new CommonTuple<string, IList<PurchasePayInvoiceDetailInfo>, decimal, decimal>
            {
                Second = new List<PurchasePayInvoiceDetailInfo>()
            };

            DataSourceFirst = _list = new List<PurchasePayInvoiceDetailInfo>();
            DataSourceSecond = new List<ProdInfo>();

            NotifyOfPropertyChange(() => CommonCountDisplay);
            NotifyOfPropertyChange(() => IsSetCommonUseVisible);

            InitSearchBillType();
            InitReport();
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            
            // Five extra column entries, each keyed and labelled by the same localized text;
            // ExportToXls passes the whole dictionary to the spreadsheet builder.
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("PurchaseAggregateAmount"), ScreenViewModel.GetLanguageValue("PurchaseAggregateAmount"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("PaymentRemark"), ScreenViewModel.GetLanguageValue("PaymentRemark"), false));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("DeliveredInvoiceAmountThisPeriod"), ScreenViewModel.GetLanguageValue("DeliveredInvoiceAmountThisPeriod"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("InvoiceCode"), ScreenViewModel.GetLanguageValue("InvoiceCode"), true));
            VisibilityDictionary.Add(new ReportVisibilityConfig(ScreenViewModel.GetLanguageValue("InvoiceRemark"), ScreenViewModel.GetLanguageValue("InvoiceRemark"), false));
        }
        

        /// <summary>
        /// Called after each fetch, so the next export reflects the rows and totals just loaded.
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<PurchasePayInvoiceDetailInfo> infos,decimal summaryAmount1,decimal summaryAmount2)
        {
            _currentInfo = new CommonTuple<string, IList<PurchasePayInvoiceDetailInfo>, decimal,decimal>(summaryDate, infos, summaryAmount1,summaryAmount2);
        }

        public override void ExportToXls()
        {
            var module = ModuleType.Report_PurchasePayInvoiceDetailBasic;
            Quabevo.View.PrintData.PrintDataHelper.CheckSystemFile(module);
            var currentTemplate = Quabevo.View.PrintData.PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == module.ToString());
            // When no template matches this module, nothing is exported and no message is shown
            // here.
            if (currentTemplate == null)
            {
                return;
            }

            var builder = new PrintBuilder(currentTemplate, SelfView
                , new PrintDataFill(module, _currentInfo, MessagePopUpPanel));
            builder.LoadspreadSheet(VisibilityDictionary);
            // The file name carries a timestamp down to the second, so two exports within the same
            // second get the same name.
            builder.ExportExcel(string.Format("Abizbest_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
        }

        public override void InitTableData()
        {
            // Dates are sent as yyyy-MM-dd text; type is "1", "2" or empty, as returned by
            // GetFilterBillType.
            var startDate = StartDate.ToString("yyyy-MM-dd");
            var endDate = EndDate.ToString("yyyy-MM-dd");
            var supplierNos = GetFilterSupplierNos();
            var orderNos = GetFilterPurchaseOrderNos();
            var type = GetFilterBillType();
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetPurchasePayInvoiceDetailBasic(startDate, endDate, supplierNos, orderNos, type),
                x => x.SaftyInvoke<QuabevoPurchasePayInvoiceDetailInfoResponse>(response =>
                {
                    
                    // A null Infos is treated as no rows, so the loop and HideWindow work on an
                    // empty list.
                    _list = response.Infos ?? new List<PurchasePayInvoiceDetailInfo>();
                    decimal subPaymenntAmountSum = 0;
                    decimal subInvoiceAmountSum = 0;
                    foreach (var item in _list)
                    {
                        // Rows are matched on the localized bill-type text. A payment row with
                        // Amount1 takes that amount and its payment remarks, then skips the
                        // invoice check; an invoice row with Amount2 takes the invoice side. Rows
                        // whose matching amount is null are not counted and keep their previous
                        // Amount and Remarks. Example: payments of 100 and 50 plus one invoice of
                        // 30 give totals of 150 and 30.
                        if (item.BillType == ScreenViewModel.GetLanguageValue("Payment"))
                        {
                            if(item.Amount1 != null)
                            {
                                item.Amount = item.Amount1.Value;
                                subPaymenntAmountSum += item.Amount;
                                item.Remarks = item.PayRemarks;
                                continue;  
                            }
                        }

                        if (item.BillType == ScreenViewModel.GetLanguageValue("Invoice"))
                        {
                            if (item.Amount2 != null)
                            {
                                item.Amount = item.Amount2.Value;
                                subInvoiceAmountSum += item.Amount;
                                item.Remarks = item.InvoiceRemarks;
                            }
                        }
                    }

                    DataSourceFirst = _list;
                    NotifyOfPropertyChange(() => DataSourceFirst);

                    // The localized StatisticalInterval text is used as a format string with
                    // StartDate as {0} and EndDate as {1}; the result becomes the first value of
                    // the export summary row.
                    InitCurrentInfoForXls(string.Format(ScreenViewModel.GetLanguageValue("StatisticalInterval"), StartDate, EndDate),
                    _list, subPaymenntAmountSum, subInvoiceAmountSum);
                }));
        }

        public override void HideWindow()
        {
            // Passes true when no rows are loaded, which includes the empty list set before any
            // fetch.
            HideReportViewByThreeState(_list == null || !_list.Any());
        }
        
        private List<string> _billTypes ;
        public List<string> BillTypes
        {
            get { return _billTypes; }
            set
            {
                _billTypes = value;
                NotifyOfPropertyChange(() => BillTypes);
            }
        }

        private string _billTypeSelected;

        public string BillTypeSelected
        {
            get { return _billTypeSelected; }
            set
            {
                _billTypeSelected = value;
                NotifyOfPropertyChange(()=>BillTypeSelected);
            }
        }

        public void InitSearchBillType()
        {
            // Setting the backing field bypasses the setter, hence the explicit notification.
            // Order matters: the first entry, All, becomes the default, and GetFilterBillType maps
            // it to an empty type.
            _billTypes = new List<string> { ScreenViewModel.GetLanguageValue("All"), ScreenViewModel.GetLanguageValue("Payment"), ScreenViewModel.GetLanguageValue("Invoice") };
            NotifyOfPropertyChange(() => BillTypes);
            BillTypeSelected = _billTypes.FirstOrDefault();
        }

        /// <summary>
        /// Maps the selected localized label to the code the request expects: Payment gives "1",
        /// Invoice gives "2", and All or any other value, including null, gives an empty string.
        /// </summary>
        protected string GetFilterBillType()
        {
            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("Payment"))
            {
                return "1";
            }

            if (BillTypeSelected == ScreenViewModel.GetLanguageValue("Invoice"))
            {
                return "2";
            }

            return string.Empty;
        }
    }
}
