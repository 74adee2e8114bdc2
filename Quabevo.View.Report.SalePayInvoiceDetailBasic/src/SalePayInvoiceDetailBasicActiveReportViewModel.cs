/*
 * Drives the sales order, collection and invoicing detail report. OnInitialize starts with empty
 * data sources, an empty export tuple and the bill-type filter list. InitTableData sends the date,
 * customer, order and bill-type filters as one request. Its callback fills each row's Amount and
 * Remarks from the collection or invoice fields and adds up one total per kind. The rows and
 * totals are stored in _currentInfo, and ExportToXls later hands that tuple to PrintDataFill. The
 * export only reflects data after a query has completed. HideWindow also depends on the list that
 * the last query loaded.
 */
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.SalePayInvoiceDetailBasic.CustomOutput;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace Quabevo.View.Report.SalePayInvoiceDetailBasic
{
    public class SalePayInvoiceDetailBasicActiveReportViewModel : PurchaseActiveReportViewModel, ISalePayInvoiceDetailBasicActiveReportViewModel
    {
        public override string DataSources
        {
            get { return GetLanguageValue("SaleOrderAndReceiveAmountAndMakeInvoice"); }
        }

        public SalePayInvoiceDetailBasicActiveReportViewModel(object objects)
        {
            ReportName = "SalePayInvoiceDetailBasic";
        }

        public override Stream ReportStream
        {
            get
            {
                // For an assembly named A, this looks up the embedded resource
                // "A.ActiveReportSalePayInvoiceDetailBasic.rdlx"; the stream is null when no
                // resource has that name.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSalePayInvoiceDetailBasic.rdlx", GetType().Assembly.GetName().Name));
            }
        }

        /// <summary>
        /// Points to the list from the latest response and is shared with DataSourceFirst and the
        /// export tuple, so in-place edits show in all three.
        /// </summary>
        private IList<QuabevoSalePayInvoiceDetailInfo> _list;

        /// <summary>
        /// 当前要导出到EXCEL的内容，
        /// Item1是选定的日期,
        /// Item2是当前视图，
        /// Item3是统计金额1
        /// Item4是统计金额2
        /// </summary>
        private CommonTuple<string, IList<QuabevoSalePayInvoiceDetailInfo>, decimal, decimal> _currentInfo;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Only Second is set here. An export before any query therefore prints no detail rows,
            // a null interval text and zero totals.
            _currentInfo = new CommonTuple<string, IList<QuabevoSalePayInvoiceDetailInfo>, decimal, decimal>()
            {
                Second = new List<QuabevoSalePayInvoiceDetailInfo>()
            };

            _list = new List<QuabevoSalePayInvoiceDetailInfo>();
            DataSourceFirst = _list;
            DataSourceSecond = new List<ProdInfo>();

            NotifyOfPropertyChange(() => CommonCountDisplay);
            NotifyOfPropertyChange(() => IsSetCommonUseVisible);

            InitSearchBillType();
            InitReport();
        }

        protected override void InitialBaseVisibilityDictionary()
        {
            base.InitialBaseVisibilityDictionary();
            // The five entries use the same localized text as key and label. This dictionary is
            // passed to the print builder's spreadsheet setup in ExportToXls.
            base.VisibilityDictionary.Add(
                new ReportVisibilityConfig(
                    GetLanguageValue("SaleAggregateAmount"),
                    GetLanguageValue("SaleAggregateAmount"),
                    false
                    )
                    );
            base.VisibilityDictionary.Add(
                    new ReportVisibilityConfig(
                               GetLanguageValue("ReceiveAmountRemark"),
                               GetLanguageValue("ReceiveAmountRemark"),
                               false
                               )
                               );
            base.VisibilityDictionary.Add(
                    new ReportVisibilityConfig(
                               GetLanguageValue("MakeInvoiceAmountThisPeriod"),
                               GetLanguageValue("MakeInvoiceAmountThisPeriod"),
                               true
                               )
                               );
            base.VisibilityDictionary.Add(
                     new ReportVisibilityConfig(
                                GetLanguageValue("InvoiceCode"),
                                GetLanguageValue("InvoiceCode"),
                                true
                                )
                                );
            base.VisibilityDictionary.Add(
                     new ReportVisibilityConfig(
                                GetLanguageValue("InvoiceRemark"),
                                GetLanguageValue("InvoiceRemark"),
                                false
                                )
                                );
        }

        /// <summary>
        /// The argument order matches what PrintDataFill reads: First is the interval text, Second
        /// the rows, Third the collected total and Fourth the invoiced total.
        /// </summary>
        private void InitCurrentInfoForXls(string summaryDate, IList<QuabevoSalePayInvoiceDetailInfo> infos, decimal summaryAmount1, decimal summaryAmount2)
        {
            _currentInfo = new CommonTuple<string, IList<QuabevoSalePayInvoiceDetailInfo>, decimal, decimal>
                (
                    summaryDate,
                    infos,
                    summaryAmount1,
                    summaryAmount2
               );
        }

        public override void ExportToXls()
        {
            //如果有自定义的报表输出模板，则自定义报表输出
            ModuleType moduleType = ModuleType.Report_SalePayInvoiceDetailBasic;
            PrintDataHelper.CheckSystemFile(moduleType);
            // The template is found by comparing Module with the enum name
            // "Report_SalePayInvoiceDetailBasic". When no template matches, the method returns
            // without exporting or showing a message.
            PrintTemplateInfo printTemplateInfo = PrintDataHelper.PrinteTemplates.FirstOrDefault(x => x.Module == moduleType.ToString());
            if (null == printTemplateInfo)
            {
                return;
            }
            else
            {
                PrintBuilder printBuilder = new PrintBuilder(
               printTemplateInfo,
               SelfView,
               new CustomOutput.PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));

                //自定义报表中的一些列的设置
                printBuilder.LoadspreadSheet(VisibilityDictionary);

                // 自定义报表
                printBuilder.ExportExcel(string.Format("Evdevex_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
            }
        }


        public override void InitTableData()
        {
            // Both dates are sent as text in yyyy-MM-dd form, so any time-of-day part is dropped
            // from the request.
            string startDate = StartDate.ToString("yyyy-MM-dd");
            string endDate = EndDate.ToString("yyyy-MM-dd");
            string customerNos = GetFilterCustomers();
            string orderNos = GetFilterSaleOrderNos();
            string type = GetFilterBillType();

            // The response is handled only through SaftyInvoke, which runs the lambda for a
            // QuabevoSalePayInvoiceDetailInfoResponse.
            this.QuabevoRequest(() => QuabevoReportRequestInfo.GetSalePayInvoiceDetailBasic(startDate, endDate, customerNos, orderNos, type),
                 x => x.SaftyInvoke<QuabevoSalePayInvoiceDetailInfoResponse>(quabevoResponse =>
                     {
                         // _list becomes the response list itself (an empty list when it is null),
                         // and its items are changed in place to fill Amount and Remarks for display.
                         _list = quabevoResponse.Infos ?? new List<QuabevoSalePayInvoiceDetailInfo>();
                         decimal amount1 = 0;
                         decimal amount2 = 0;
                         foreach (var item in _list)
                         {
                             // A row counts as a collection or an invoice by comparing BillType
                             // with the localized text. A row whose matching amount is null, or
                             // whose type matches neither, keeps its Amount and Remarks and is
                             // left out of both totals. For example, rows of collection 100,
                             // collection 50 and invoice 80 give amount1 = 150 and amount2 = 80.
                             if (item.BillType == GetLanguageValue("CollectAmount") &&
                                 item.Amount1 != null)
                             {
                                 item.Amount = item.Amount1.Value;
                                 amount1 += item.Amount;
                                 item.Remarks = item.PayRemarks;
                             }
                             else if (item.BillType == GetLanguageValue("MakeInvoice") &&
                                item.Amount2 != null
                         )
                             {
                                 item.Amount = item.Amount2.Value;
                                 amount2 += item.Amount;
                                 item.Remarks = item.InvoiceRemarks;
                             }
                         }

                         // The property is reassigned and notified explicitly because the list
                         // object may differ from the one bound before.
                         DataSourceFirst = _list;
                         NotifyOfPropertyChange(() => DataSourceFirst);
                         // StartDate and EndDate are passed unformatted as the format arguments of
                         // the localized interval text.
                         InitCurrentInfoForXls(string.Format(GetLanguageValue("StatisticalInterval"), StartDate, EndDate), _list, amount1, amount2);
                     }));
        }

        public override void HideWindow()
        {
            // The hide decision depends on whether the last loaded list is null or has no rows.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }

        private List<string> _billTypes;
        /// <summary>
        /// 单据类型筛选
        /// </summary>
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
        /// <summary>
        /// 选中的单据类型
        /// </summary>
        public string BillTypeSelected
        {
            get { return _billTypeSelected; }
            set
            {
                _billTypeSelected = value;
                NotifyOfPropertyChange(() => BillTypeSelected);
            }
        }

        public void InitSearchBillType()
        {
            // The backing field is set directly, so BillTypes is notified by hand before the
            // selection defaults to the first entry, "All".
            _billTypes = new List<string>() { 
               GetLanguageValue("All"), 
               GetLanguageValue("CollectAmount"),
               GetLanguageValue("MakeInvoice")
            };
            NotifyOfPropertyChange(() => BillTypes);
            BillTypeSelected = _billTypes.FirstOrDefault();
        }

        protected string GetFilterBillType()
        {
            // Collection maps to "1" and invoicing to "2". "All", or any other selection including
            // null, maps to an empty string.
            if (BillTypeSelected == GetLanguageValue("CollectAmount"))
                return "1";
            if (BillTypeSelected == GetLanguageValue("MakeInvoice"))
                return "2";
            return string.Empty;
        }
    }
}
