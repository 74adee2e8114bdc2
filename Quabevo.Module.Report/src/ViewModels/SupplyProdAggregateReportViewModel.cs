/*
 * Builds a per-supplier supply summary report from receiving bills and return bills. OnInitialize
 * sets the title, the period header and an empty data source. Report loads all non-deleted bills
 * and filters them in memory by the StartDate–EndDate range and by SelectedSuppliers, where an
 * empty selection means every supplier. It then groups the bills by supplier and produces one row
 * per supplier with bill counts, amounts and their difference. Finally it rebuilds the header and
 * replaces DataSource with the rows sorted by supplier name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.Report.ViewModels;
using System.ComponentModel;
using Quabevo.Module.Report.Specific;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Module.Report.ViewModels
{
    /// <summary>
    /// 供应商汇总分析表ViewModel类。
    /// </summary>
    class SupplyProdAggregateReportViewModel : SupplyReportViewModel, ISupplyProdAggregateReportViewModel
    {
        /// <summary>
        /// 报表模板文件路径。
        /// </summary>
        public override string ReportPath
        {
            // Joins the template folder and the fixed template name with a backslash, e.g. a
            // TemplatePath of "Templates" gives "Templates\ReportSupplyProdAggregate.rdlc".
            get { return string.Format("{0}\\{1}.rdlc", ReportHelper.TemplatePath, "ReportSupplyProdAggregate"); }
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public SupplyProdAggregateReportViewModel(IReportRepository repository)
        {
            // Report reads every bill through this repository.
            _repository = repository;
        }

        /// <summary>
        /// 当ViewModel初始化时触发，只触发一次。
        /// 重写基类的OnInitialize方法。
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The period header built below uses StartDate and EndDate as they stand at
            // initialization, so it may differ from the dates used by a later Report call.
            base.DisplayName = "供应商供货汇总表";

            //设置过滤器信息头
            Filter = new ReportFilter[1];
            ((ReportFilter[])Filter)[0] = new ReportFilter
            {
                Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")),
            };

            //初始化数据
            DataSource = new List<SupplyProdAggregateInfo>();
            // An empty list lets the view render before Report has run; DataSource is replaced
            // rather than mutated, so the change notification is required.
            NotifyOfPropertyChange(() => DataSource);
        }

        /// <summary>
        /// 处理报表数据源。
        /// </summary>
        public override void Report()
        {
            //清空并重置数据源
            IList<SupplyProdAggregateInfo> result = new List<SupplyProdAggregateInfo>();

            //获取报表基础数据
            _repository.ClearSession();
            // These queries filter only on IsDeleted; List materializes the results, so the date
            // and supplier filtering below runs in memory.
            var receiverBills = _repository.Query<ReceiverBillInfo>(p => p.IsDeleted == false).List();
            var returnBills = _repository.Query<ReturnedBillInfo>(p => p.IsDeleted == false).List();

            //根据日期和供应商过滤后，按供应商分组
            var receiverBillsGroup = receiverBills.Where(p => p.ReceiverDate >= StartDate &&
                                                              p.ReceiverDate < EndDate.AddDays(1) &&
                                                              ((SelectedSuppliers.Count>0)?
                                                                SelectedSuppliers.Contains(p.SupplierInfo):
                                                                true)   //有选择则过滤，否则则不过滤
                                                        )
                                                  .GroupBy(p => p.SupplierInfo);
            // Using "< EndDate.AddDays(1)" makes the end day inclusive: with EndDate at midnight
            // of day D, bills up to the last moment of D pass.
            var returnBillsGroup = returnBills.Where(p => p.ReturnedDate >= StartDate &&
                                                              p.ReturnedDate < EndDate.AddDays(1) &&
                                                              ((SelectedSuppliers.Count > 0) ?
                                                                SelectedSuppliers.Contains(p.SupplierInfo) :
                                                                true)   //有选择则过滤，否则则不过滤
                                                        )
                                                  .GroupBy(p => p.SupplierInfo);
            // The union gives suppliers that have only receipts or only returns their own row;
            // grouping and matching depend on how SupplierInfo instances compare for equality.
            var suppliers = receiverBillsGroup.Select(p => p.Key).Union(returnBillsGroup.Select(p => p.Key)).Distinct();    //Union具有隐含的Distinct

            //统计各供应商供货情况
            foreach (var supplier in suppliers)
            {
                // The row is added before its totals are filled, which works because the same
                // object is updated below.
                SupplyProdAggregateInfo info = new SupplyProdAggregateInfo();
                info.SupplierName = supplier.SupplierName;
                result.Add(info);

                //入库
                var receiverBillsGroup2 = receiverBillsGroup.SingleOrDefault(p => p.Key == supplier);
                // This is null when the supplier had only returns in the period, so the receiving
                // fields keep their initial values.
                if (receiverBillsGroup2 != null)
                {
                    foreach (var bill in receiverBillsGroup2)
                    {
                        info.ReceiverBillCount += 1;
                        info.ReceiverBillAmount += bill.AggregateAmount;
                    }
                }

                //退货
                var returnBillsGroup2 = returnBillsGroup.SingleOrDefault(p => p.Key == supplier);
                // GroupBy yields at most one group per key, so SingleOrDefault cannot find
                // duplicates here.
                if (returnBillsGroup2 != null)
                {
                    foreach (var bill in returnBillsGroup2)
                    {
                        info.ReturnBillCount++;
                        info.ReturnBillAmount += bill.AggregateAmount;
                    }
                }

                // Net supply is the received amount minus the returned amount, e.g. 1000 received
                // and 150 returned gives 850.
                info.DiffAmount = info.ReceiverBillAmount - info.ReturnBillAmount;
            }

            //重置过滤器信息头
            Filter = new ReportFilter[1];
            ((ReportFilter[])Filter)[0] = new ReportFilter
            {
                Time = string.Format("汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日")),
            };

            //设置数据源
            DataSource = result.OrderBy(x => x.SupplierName).ToList();
            // The header was rebuilt just above so it shows the dates this run actually used;
            // sorting by name gives the rows a stable order.
            NotifyOfPropertyChange(() => DataSource);
        }
    }
}
