/*
 * Builds a purchase-order trace report: for each order and product in a date range it gathers
 * ordered and stored quantities, payable and paid amounts, and invoice-due and invoiced amounts,
 * then maps the rows into SupplierOrderTraceDetailInfo items. OnInitialize creates the selection
 * collections before OnActivate runs. This lets InitSearchCondition fill them from a passed-in
 * order and narrow the range to that order's date before the report runs. InitTableData builds one
 * SQLite query from StartDate, EndDate and the supplier and order selections. It stores the rows
 * in _list, which HideWindow and InitParseText read later. Picking a supplier clears the chosen
 * orders, and the order picker offers only orders that fit the current dates and suppliers.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Interface;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Report.ViewModels;
using Autofac;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Caliburn.Micro;

namespace Quabevo.View.Report.SupplierOrderTraceDetail
{
    public class SupplierOrderTraceDetailActiveReportViewModel : SupplyActiveReportViewModel, ISupplierOrderTraceDetailActiveReportViewModel
    {
        /// <summary>
        /// Rows from the last InitTableData run, in query order. It is null until the first run,
        /// and HideWindow and InitParseText treat null or empty as no data.
        /// </summary>
        private IList<SupplierOrderTraceDetailInfo> _list;

        /// <summary>
        /// Backing field for SelectedOrders. RemoveOrder changes the collection through this field,
        /// so only the collection's own change events fire, not the SelectedOrders property notice.
        /// </summary>
        private ObservableCollection<PurchaseOrderBillInfo> _selectedOrders;

        /// <summary>
        /// 图表显示列的数据对象 泛型
        /// </summary>
        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }


        /// <summary>
        /// The argument becomes ReportRecordService only when it implements IReportRecordService.
        /// Any other object, or null, leaves the service unset.
        /// </summary>
        public SupplierOrderTraceDetailActiveReportViewModel(object objects)
        {
            if (objects is IReportRecordService) ReportRecordService = objects as IReportRecordService;
            ReportName = "SupplierOrderTraceDetail";
            DisplayName = "订单追踪明细表";
        }

        #region override
        public override Stream ReportStream
        {
            get
            {
                // The layout is an embedded resource whose name is the assembly's simple name
                // followed by ".ActiveReportSupplierOrderTraceDetail.rdlx".
                // GetManifestResourceStream returns null when no resource has that exact name.
                return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierOrderTraceDetail.rdlx",
                     this.GetType().Assembly.GetName().Name));
            }
        }
        #region SetRegion

        private void RegisterType()
        {
            var builder = new ContainerBuilder();

            builder.RegisterType<SupplierOrderTraceDetailActiveReportViewModel>().As<ISupplierOrderTraceDetailActiveReportViewModel>().SingleInstance();


        }


        #endregion

        #region 公共方法

        /// <summary>
        /// Both selection collections are created here, so InitSearchCondition, which runs later
        /// from OnActivate, can call Clear and Add on them directly.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            //订购单
            SelectedOrders = new ObservableCollection<PurchaseOrderBillInfo>();
            //供应商
            this.SelectedSuppliers = new ObservableCollection<SupplierInfo>();

            // DataSourceFirst starts as an empty list and is announced, so a bound report starts
            // with no rows.
            this.DataSourceFirst = new List<SupplierOrderTraceDetailInfo>();
            this.NotifyOfPropertyChange(() => this.DataSourceFirst);

            // With no passed condition, the report runs at once with the current dates. When a
            // condition is present, the run is left to InitSearchCondition in OnActivate, so the
            // report runs once, with the order's dates.
            if (PassConditionInfo == null)
            {
                this.Report(true);
            }
        }
        protected override void OnActivate()
        {
            base.OnActivate();

            // This runs on every activation but acts only while PassConditionInfo is set, and it
            // clears that value itself.
            InitSearchCondition();



        }

        private void InitSearchCondition()
        {
            if (PassConditionInfo != null)
            {
                // PassConditionInfo may be any object, but only a PurchaseOrderBillInfo narrows
                // suppliers, orders and dates. Any other non-null value still triggers the report
                // with the current selections and is then discarded.
                var orderInfo = PassConditionInfo as PurchaseOrderBillInfo;
                //根据日期到订购单获取对应的供应商
                if (orderInfo != null)
                {
                    this.SelectedSuppliers.Clear();
                    // The supplier is read through the BillInfo base type, so the supplier filter
                    // holds exactly this order's supplier.
                    SelectedSuppliers.Add(((BillInfo)orderInfo).SupplierInfo);
                    //订购单
                    this.SelectedOrders.Clear();
                    SelectedOrders.Add(orderInfo);
                    var now = DateTime.Now;
                    // Both ends become the order's own date, so the range covers that single day.
                    // An order without a date falls back to the range from 1 January of the
                    // current year through today.
                    this.StartDate = orderInfo.PurchaseOrderDate ?? new DateTime(now.Year, 1, 1);
                    this.EndDate = orderInfo.PurchaseOrderDate ?? now.Date;

                }
                this.NotifyOfPropertyChange(() => this.StartDate);
                this.NotifyOfPropertyChange(() => this.EndDate);
                // Clearing the condition before the report runs keeps a later activation from
                // applying it again and overwriting the user's choices.
                PassConditionInfo = null;

                this.Report(true);
            }
        }
        #region 控制报表视图出现、隐藏的方法
        /// <summary>
        /// 隐藏窗口
        /// </summary>
        public override void HideWindow()
        {
            // The base method gets true when _list is null or empty, that is, before the first
            // query or after a query that returned no rows.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }

        #region 数据获取 商品编号

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void InitTableData()
        {
            var strSql = new StringBuilder();
            // orderSql comes from GetOrderCondition as comma-joined quoted bill numbers, or as an
            // empty string when no order is selected. Each non-empty condition is spliced into
            // three IN clauses below.
            var supplierSql = GetSuppplierCondition();
            var orderSql = GetOrderCondition();

            strSql.AppendLine("--订单追踪明细表");
            strSql.AppendLine("select ");
            strSql.AppendLine("Prod.BillNo,b.SupplierName,");
            // CustomBillNo joins BillNoCustomPart with BillNo from its third character onward.
            // SQLite's substr is 1-based, so the first two characters are dropped.
            strSql.AppendLine("b.BillNoCustomPart||substr(b.BillNo,3) CustomBillNo ,billprod.ProdName,billprod.ProdCustomNo,billprod.DescItem,billprod.Unit,");
            strSql.AppendLine("Prod.OrderQuantity,");
            strSql.AppendLine("Prod.OrderAmount ProdOrderAmount,");
            strSql.AppendLine("Prod.EnterQuantity,");
            strSql.AppendLine("Prod.EnterAmount,");
            // Payment and invoice figures come from the per-order subquery my. When an order has
            // no such records, ifnull falls back to 0 or to Prod.OrderAmount. For example, an
            // order amount of 500 with 200 paid gives PayDifferenceAmount 300, and with no payment
            // rows it gives 500 - 0 = 500.
            strSql.AppendLine("ifnull(my.PaymentAmount,0.0) PaymentAmount,");
            strSql.AppendLine("ifnull(my.OrderAmount,Prod.OrderAmount) OrderAmount,");
            // InvoiceOrderAmount is reported straight from Prod.OrderAmount.
            // InvoiceDifferenceAmount instead subtracts from my.InvoiceOrderAmount when that value
            // exists.
            strSql.AppendLine("ifnull(Prod.OrderAmount,0.0) InvoiceOrderAmount,");
            strSql.AppendLine("ifnull(my.InvoiceAmount,0.0) InvoiceAmount,");
            strSql.AppendLine("ifnull(my.OrderAmount,Prod.OrderAmount)-ifnull(my.PaymentAmount,0.0) PayDifferenceAmount,");
            strSql.AppendLine("ifnull(my.InvoiceOrderAmount,Prod.OrderAmount)-ifnull(my.InvoiceAmount,0.0) InvoiceDifferenceAmount,");
            // This figure is negative in SQL when more was stored than ordered. The C# mapping
            // clamps it to 0.
            strSql.AppendLine("(Prod.OrderQuantity-Prod.EnterQuantity) EnterDifferenceQuantity");
            strSql.AppendLine("from ");


            // Prod merges three sources into one row per order and product: the order lines,
            // warehouse entries linked directly to the order, and entries linked to it through a
            // receiver bill. total() adds the quantities. max() keeps the order's AggregateAmount,
            // because every order line carries the whole order total and entry rows add 0. So
            // ProdOrderAmount is the order total, repeated on each product row. For example, lines
            // of 10 and 5 for one product plus an entry of 8 give OrderQuantity 15 and
            // EnterQuantity 8.
            strSql.AppendLine("(");
            strSql.AppendLine("	select a.BillNo,");
            strSql.AppendLine("	a.ProdNo,");
            strSql.AppendLine("	total(a.OrderQuantity) OrderQuantity,");
            strSql.AppendLine("	max(a.OrderAmount) OrderAmount,");
            strSql.AppendLine("	total(a.EnterQuantity) EnterQuantity,");
            strSql.AppendLine("	total(a.EnterAmount) EnterAmount");
            strSql.AppendLine("	from ");
            strSql.AppendLine("	(");
            strSql.AppendLine("		--订购单");
            // The zero Receiver and Return columns keep the three union branches
            // column-compatible; the outer select never reads them.
            strSql.AppendLine("		select b.BillNo,a.ProdNo,a.Quantity OrderQuantity,b.AggregateAmount OrderAmount,0 ReceiverQuantity,0 ReceiverAmount,0 ReturnQuantity,0 ReturnAmount,0 EnterQuantity,0 EnterAmount");
            strSql.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a ");
            strSql.AppendLine("		inner join BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and b.isDeleted=0");
            strSql.AppendLine("		union all ");
            strSql.AppendLine("		--入库单(从订购单流转)");
            strSql.AppendLine("		select b.FK_PURCHASE_ORDER_BILL_NO,a.ProdNo,0 OrderQuantity,0 OrderAmount,0 ReceiverQuantity,0 ReceiverAmount,0 ReturnQuantity,0 ReturnAmount,a.Quantity EnterQuantity,a.Amount EnterAmount");
            strSql.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a ");
            // Entries are keyed by the order's bill number, so they group with that order's lines
            // in the GROUP BY below.
            strSql.AppendLine("		inner join BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.FK_PURCHASE_ORDER_BILL_NO is not null and b.isDeleted=0	 ");
            strSql.AppendLine("		UNION ALL");
            strSql.AppendLine("		--入库单(从收货单流转)");
            strSql.AppendLine("		select c.FK_PURCHASE_ORDER_BILL_NO,a.ProdNo,0 OrderQuantity,0 OrderAmount,0 ReceiverQuantity,0 ReceiverAmount,0 ReturnQuantity,0 ReturnAmount,a.Quantity EnterQuantity,a.Amount EnterAmount");
            strSql.AppendLine("		from (select * from BILL_PROD_INFO where isdeleted=0) a ");
            strSql.AppendLine("		inner join BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo and b.isDeleted=0");
            // In this branch the order number comes from the receiver bill, not from the entry
            // itself.
            strSql.AppendLine("		inner join BILL_RECEIVER c on b.FK_RECEIVER_BILL_NO=c.BillNo and  c.FK_PURCHASE_ORDER_BILL_NO is not null");
            strSql.AppendLine("	) a		");
            strSql.AppendLine("	inner join BILL_PURCHASE_ORDER b on a.BillNo=b.BillNo");
            // The upper bound is the start of the day after EndDate, so orders stamped at any time
            // on EndDate are included. Only the date part of StartDate and EndDate is used,
            // formatted as yyyy-MM-dd for date().
            strSql.AppendLine(string.Format("	and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.IsDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            // The same supplier and order filters are appended here and twice more below, so Prod,
            // the outer join and my all see the same set of orders. Any change to one filter must
            // be repeated in all three places.
            if (supplierSql.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and b.SupplierName in ({0})", supplierSql));
            }
            if (orderSql.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and b.BillNo in ({0})", orderSql));
            }
            strSql.AppendLine("	group by	a.BillNo,a.ProdNo");
            strSql.AppendLine(") Prod");
            // Rejoining BILL_PURCHASE_ORDER as b supplies SupplierName and the bill-number parts.
            // It is also the b that my is joined against at the end.
            strSql.AppendLine("inner join BILL_PURCHASE_ORDER b on Prod.BillNo=b.BillNo");
            strSql.AppendLine(string.Format("and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.IsDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (supplierSql.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and b.SupplierName in ({0})", supplierSql));
            }
            if (orderSql.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and b.BillNo in ({0})", orderSql));
            }
            // The inner join drops any order line whose ProdNo has no row in PROD_INFO.
            strSql.AppendLine("inner join  PROD_INFO c on Prod.ProdNo=c.ProdNo");
            // billprod takes the name, custom number, description and unit from the order's own
            // lines, so the report shows the text saved on the order. DISTINCT merges identical
            // repeated lines, but lines of one product with differing text still give one report
            // row each.
            strSql.AppendLine(@"inner join 
                (
                    select DISTINCT ProdNo,FK_BILL_NO,ProdName,ProdCustomNo,DescItem,Unit 
                    from BILL_PROD_INFO 
                    where PROD_TYPE='ProdInfoOfPurchaseOrder' and IsDeleted=0
                ) billprod on billprod.ProdNo=Prod.ProdNo and billprod.FK_BILL_NO =Prod.BillNo");
            // The left join keeps orders with no payment or invoice records; their my columns are
            // NULL, so the ifnull defaults above apply.
            strSql.AppendLine("left join ");
            strSql.AppendLine("(");
            strSql.AppendLine("select a.BillNo,");
            // total() returns 0.0 when every value is NULL, while sum() returns NULL. Choosing
            // sum() when the total is 0 therefore gives NULL for an order with no rows of that
            // kind, so the ifnull defaults apply. Real zero amounts still sum to 0.
            strSql.AppendLine("	case when total(a.PaymentAmount)=0 then sum(a.PaymentAmount) else total(a.PaymentAmount) end  PaymentAmount,");
            strSql.AppendLine("	case when total(a.OrderAmount)=0 then sum(a.OrderAmount) else total(a.OrderAmount) end OrderAmount,");
            strSql.AppendLine("	case when total(a.InvoiceOrderAmount)=0 then sum(a.InvoiceOrderAmount) else total(a.InvoiceOrderAmount) end InvoiceOrderAmount,");
            strSql.AppendLine("	case when total(a.InvoiceAmount)=0 then sum(a.InvoiceAmount) else total(a.InvoiceAmount) end InvoiceAmount");
            strSql.AppendLine("	from ");
            strSql.AppendLine("	(");
            strSql.AppendLine("		--应付款");
            // The payable amount comes only from the payment record whose UpdatedTime equals the
            // latest update among that order's records, so older payment records do not add to
            // OrderAmount. Records sharing that same latest time would all count.
            strSql.AppendLine("		select a.[BillNo],null PaymentAmount,a.[Amount] OrderAmount,null InvoiceOrderAmount,null InvoiceAmount from (select * from BILL_RECORD_INFO_OF_PAYMENTRECORD where IsDeleted=0) a");
            strSql.AppendLine("		inner join ");
            strSql.AppendLine("		(");
            strSql.AppendLine("			select b.[BillNo],a.[BillNo] FK_BILL_NO from BILL_PAYMENTRECORD a");
            strSql.AppendLine("			inner join ");
            strSql.AppendLine("			(");
            strSql.AppendLine("				select  a.[BillNo],max(b.UpdatedTime) lastUpdate ");
            strSql.AppendLine("				from (select * from BILL_RECORD_INFO_OF_PAYMENTRECORD where IsDeleted=0) a");
            strSql.AppendLine("				inner join BILL_PAYMENTRECORD b on a.FK_BILL_NO=b.BillNo	and b.isDeleted=0		");
            strSql.AppendLine("				group by  a.[BillNo]");
            strSql.AppendLine("			) b on a.UpdatedTime=b.lastUpdate");
            strSql.AppendLine("		) b on a.BillNo=b.BillNo and a.FK_BILL_NO=b.FK_BILL_NO");
            strSql.AppendLine("		union all ");
            strSql.AppendLine("		--已付款");
            // Paid amounts, unlike payables, are summed across every non-deleted payment record of
            // the order.
            strSql.AppendLine("		select a.[BillNo],a.PaymentAmount,null OrderAmount,null InvoiceOrderAmount,null InvoiceAmount  from (select * from BILL_RECORD_INFO_OF_PAYMENTRECORD where IsDeleted=0) a");
            strSql.AppendLine("				inner join BILL_PAYMENTRECORD b on a.FK_BILL_NO=b.BillNo	and b.isDeleted=0		");
            strSql.AppendLine("		union all");
            strSql.AppendLine("		--应收票");
            // The invoice-due amount follows the payable pattern and takes DiffrenceAmount only
            // from the order's most recently updated invoice record.
            strSql.AppendLine("		select a.[BillNo],null PaymentAmount,null OrderAmount,a.[DiffrenceAmount] InvoiceOrderAmount,null InvoiceAmount  from (select * from BILL_RECORD_INFO_OF_INVOICE where IsDeleted=0) a");
            strSql.AppendLine("		inner join ");
            strSql.AppendLine("		(");
            strSql.AppendLine("			select b.[BillNo],a.[BillNo] FK_BILL_NO from BILL_INVOICE a");
            strSql.AppendLine("			inner join ");
            strSql.AppendLine("			(");
            strSql.AppendLine("				select  a.[BillNo],max(b.UpdatedTime) lastUpdate ");
            strSql.AppendLine("				from  (select * from BILL_RECORD_INFO_OF_INVOICE where IsDeleted=0) a");
            strSql.AppendLine("				inner join BILL_INVOICE b on a.FK_BILL_NO=b.BillNo	and b.isDeleted=0			");
            strSql.AppendLine("				group by  a.[BillNo]");
            strSql.AppendLine("			) b on a.UpdatedTime=b.lastUpdate");
            strSql.AppendLine("		) b on a.BillNo=b.BillNo and a.FK_BILL_NO=b.FK_BILL_NO");
            strSql.AppendLine("		union all ");
            strSql.AppendLine("		--已收票");
            // The invoiced amount is the PaymentAmount column of every non-deleted invoice record,
            // summed per order.
            strSql.AppendLine("		select a.[BillNo],null PaymentAmount,null OrderAmount,null InvoiceOrderAmount ,a.PaymentAmount InvoiceAmount  from  (select * from BILL_RECORD_INFO_OF_INVOICE where IsDeleted=0) a");
            strSql.AppendLine("				inner join BILL_INVOICE b on a.FK_BILL_NO=b.BillNo	and b.isDeleted=0			");
            strSql.AppendLine("	) a");
            strSql.AppendLine("	inner join BILL_PURCHASE_ORDER b on a.BillNo=b.BillNo");
            strSql.AppendLine(string.Format("	and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.IsDeleted=0", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (supplierSql.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and b.SupplierName in ({0})", supplierSql));
            }
            if (orderSql.IsNotNullOrEmpty())
            {
                strSql.AppendLine(string.Format("and b.BillNo in ({0})", orderSql));
            }

            strSql.AppendLine("	group by a.BillNo");
            strSql.AppendLine(") my on my.BillNo=b.BillNo");

            // When dt is null, _list stays empty and DataSourceFirst is not reassigned, so it
            // keeps its previous value.
            var dt = GetData(strSql.ToString());
           


            _list = new List<SupplierOrderTraceDetailInfo>();

            if (dt != null)
            {
                foreach (DataRow rView in dt.Rows)
                {
                    // Quantities are rounded to 3 places and amounts to 2, with halves rounded
                    // away from zero; for example, the decimal 1.2345 becomes 1.235. The three
                    // difference fields are clamped at 0, so overpayment, over-invoicing or
                    // over-entry shows as 0 rather than a negative figure.
                    _list.Add(new SupplierOrderTraceDetailInfo
                    {
                        BillNo = rView["BillNo"].ToString(),
                        SupplierName = rView["SupplierName"].ToString(),
                        CustomBillNo = rView["CustomBillNo"].ToString(),
                        ProdName = rView["ProdName"].ToString(),
                        ProdCustomNo = rView["ProdCustomNo"].ToString(),
                        DescItem = rView["DescItem"].ToString(),
                        Unit = rView["Unit"].ToString(),
                        OrderQuantity = Math.Round(rView["OrderQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        EnterQuantity = Math.Round(rView["EnterQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                        PaymentAmount = Math.Round(rView["PaymentAmount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero),
                        OrderAmount = Math.Round(rView["OrderAmount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero),
                        PayDifferenceAmount = Math.Round(rView["PayDifferenceAmount"].SafelyConvertTo<double>() < 0 ? 0 : rView["PayDifferenceAmount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero),
                        InvoiceOrderAmount = Math.Round(rView["InvoiceOrderAmount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero),
                        InvoiceAmount = Math.Round(rView["InvoiceAmount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero),
                        InvoiceDifferenceAmount = Math.Round(rView["InvoiceDifferenceAmount"].SafelyConvertTo<double>() < 0 ? 0 : rView["InvoiceDifferenceAmount"].SafelyConvertTo<double>(), 2, MidpointRounding.AwayFromZero),
                        EnterDifferenceQuantity = Math.Round(rView["EnterDifferenceQuantity"].SafelyConvertTo<decimal>() < 0 ? 0 : rView["EnterDifferenceQuantity"].SafelyConvertTo<decimal>(), 3, MidpointRounding.AwayFromZero),
                    });
                }
                // The report binds to this sorted copy, while _list itself stays in query order.
                DataSourceFirst = _list.OrderBy(x => x.BillNo).ThenBy(x => x.SupplierName).ThenBy(x => x.ProdCustomNo).ThenBy(x => x.ProdName).ThenBy(x => x.DescItem).ThenBy(x => x.Unit).ToList();
            }


        }

        #endregion

        /// <summary>
        /// 图表分析栏文本数据初始化,如果预览数据在主查询方法中没数据，这里是不会执行到的
        /// </summary>
        public override void InitParseText()
        {
            const string tail = "\r\n    数据来源：订购单、入库单、付款记录、发票记录";

            // ChartText is set only when rows exist; with no rows, the previous text stays.
            if (_list != null && _list.Count > 0)
            {
                var queryPeriod = string.Format("    汇总期间：{0}-{1}", StartDate.ToString("yyyy年MM月dd日"), EndDate.ToString("yyyy年MM月dd日"));
                ChartText = string.Format("{0}{1}", queryPeriod, tail);
                NotifyOfPropertyChange(() => ChartText);
            }
        }

        #endregion
        #endregion
        #endregion


        #region 选择订购单

        /// <summary>
        /// 订购单选择  SelectedOrders
        /// </summary>
        public ObservableCollection<PurchaseOrderBillInfo> SelectedOrders
        {
            get
            {
                return _selectedOrders;
            }
            // Replacing the collection raises the property notice, but adding or removing items
            // does not.
            set { _selectedOrders = value; NotifyOfPropertyChange(() => SelectedOrders); }
        }

        public void OpenMultiSelectionOrderChildView()
        {
            var multiSelectionOrder = ClassFactory.GetInstance<IPurchaseOrderBillMultiSelectionListManagerViewModel>();
            // The picker runs this lambda itself, which reads StartDate, EndDate,
            // SelectedSuppliers and SelectedOrders at that moment. The service result is then
            // filtered in memory.
            multiSelectionOrder.InitInfoCollectionView(() =>
            {
                var service = ClassFactory.GetInstance<IPurchaseOrderService>();
                IList<PurchaseOrderBillInfo> list = service.GetPurchaseOrderBillInfos(false, 0, 1000).ToList();
                //批量点完之后,批量菜单会一直显示,原因是因为当集合为null时才会是单选
                if (SelectedOrders == null)
                {
                    SelectedOrders = new ObservableCollection<PurchaseOrderBillInfo>();
                }
                // A candidate must fall inside the date range, including all of EndDate. It must
                // match a selected supplier's SupplierNo through FK_SUPPLIER_NO when any supplier
                // is selected, and must not already be selected. Newest bill numbers come first.
                return new ObservableCollection<PurchaseOrderBillInfo>(list
                    .Where(p => p.PurchaseOrderDate >= StartDate
                             && p.PurchaseOrderDate < EndDate.AddDays(1)
                             && (SelectedSuppliers.Count <= 0 || SelectedSuppliers.Select(x => x.SupplierNo).Contains(p.FK_SUPPLIER_NO))
                             && !SelectedOrders.Select(x => x.BillNo).Contains(p.BillNo))
                    .OrderByDescending(item => item.BillNo)
                    .ToList());
            });
            multiSelectionOrder.SelectedAction = (selected, x) =>
            {
                // The child view closes first. Any selection that is not a non-empty
                // IList<PurchaseOrderBillInfo> is then ignored.
                CloseChildView();

                if (x == null) return;
                var children = x as IList<PurchaseOrderBillInfo>;
                if (children == null || !children.Any()) return;
                foreach (var item in children)
                {
                    //批量点完之后,批量菜单会一直显示,原因是因为当集合为null时才会是单选
                    if (SelectedOrders == null)
                    {
                        SelectedOrders = new ObservableCollection<PurchaseOrderBillInfo>();
                    }
                    // A single entry with an empty BillNo is treated as a placeholder and is
                    // replaced by the first real pick.
                    if (SelectedOrders.Count == 1 && string.IsNullOrEmpty(SelectedOrders.First().BillNo))
                    {
                        SelectedOrders.Clear();
                    }
                    SelectedOrders.Add(item);
                }
                // Items added to the collection do not raise the property notice, so it is raised
                // once, after the loop.
                NotifyOfPropertyChange("SelectedOrders");
            };
            ActivateItem(multiSelectionOrder);
            // The child view is maximized only after ActivateItem has shown the picker.
            _childView.WindowState = ChildViewState.Maximized;
        }

        /// <summary>
        /// 移除选中订购单
        /// </summary>
        /// <param name="info"></param>
        public void RemoveOrder(PurchaseOrderBillInfo info)
        {
            // Remove leaves the collection unchanged when info is not in it.
            if (SelectedOrders != null)
                _selectedOrders.Remove(info);
        }

        /// <summary>
        /// 功能方法
        /// </summary>
        /// <returns></returns>
        protected string GetOrderCondition()
        {
            var orderSql = string.Empty;
            if (SelectedOrders == null || SelectedOrders.Count <= 0)
                return string.Empty;
            // Each BillNo is wrapped in single quotes with embedded quotes doubled, then followed
            // by a comma; a null BillNo becomes ''. For example, bills A1 and O'B give
            // 'A1','O''B', after the trailing comma is cut below.
            orderSql = SelectedOrders.Aggregate(orderSql, (current, orderInfo) => current + ("'" + (((LightBillInfo)orderInfo).BillNo ?? string.Empty).Replace("'", "''") + "',"));
            if (orderSql.IsNotNullOrEmpty())
            {
                orderSql = orderSql.Substring(0, orderSql.Length - 1);
            }
            return orderSql;
        }



        #endregion

        #region 选择供应商

        /// <summary>
        /// 新的供应商选择，只能切换单选
        /// </summary>
        public void NewOpenMultiSelectionSupplierChildView()
        {
            var view = ClassFactory.GetInstance<ISupplierInfoSelectionListManagerViewModel>();
            // Candidates are sorted by SupplierNo, descending, and their contract flags are
            // refreshed every time the picker loads. Picking a supplier replaces the whole
            // supplier selection with that one and clears the chosen orders, because the order
            // filter depends on the supplier.
            view.InitInfoCollectionView(() => new ObservableCollection<SupplierInfo>(RefreshContractStatus(GetSuppplierInfos().ToList())), "SupplierNo", ListSortDirection.Descending, x =>
            {
                CloseChildView();

                if (x == null) return;
                var children = x as SupplierInfo;
                if (children == null) return;
                SelectedSuppliers.Clear();
                SelectedSuppliers.Add(children);
                if (SelectedOrders != null)
                {
                    SelectedOrders.Clear();
                }
            });
            ActivateItem(view);
            _childView.WindowState = ChildViewState.Maximized;
        }

        /// <summary>
        /// 每打开一次供应商的选择界面，都要对每个供应商使用的合同状态
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<SupplierInfo> RefreshContractStatus(List<SupplierInfo> list)
        {
            // A supplier counts as contracted when any returned contract has its SupplierNo and an
            // IsValid of exactly true. The flag is written onto the SupplierInfo objects passed
            // in, and the same list is returned.
            var ContractList = ClassFactory.GetInstance<IContractService>().GetContracts(false, 0, 1000);
            foreach (var info in list)
            {
                info.IsContracted = ContractList.Any(item => item.FK_SUPPLIER_NO == info.SupplierNo && item.IsValid == true);
            }
            return list;
        }
        #endregion
    }
}
