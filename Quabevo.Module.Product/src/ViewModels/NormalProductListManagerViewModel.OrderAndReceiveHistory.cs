/*
 * Builds the purchase-order and receiving history for one product and the actions a user can take
 * from those histories. The two loaders run raw SQL filtered by the product number through
 * GetData. They turn each row into a history object, attach the supplier found by name in
 * SupplierInfos, and replace the contents of PurchaseOrderHiss or ReceiveHises with the result.
 * AverageUnitPriceInReceiveHis reads ReceiveHises after loading. The action methods open read-only
 * dialogs for a bill or its supplier, or open a new purchase order prefilled from an earlier one
 * and cut down to the selected product.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Autofac;
using Caliburn.Micro;
using Quabevo.Core.Container;
using Quabevo.Core.Common.Messages;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Messages;
using Quabevo.Core.NH.Repositories;
using Quabevo.Core.NH.UnitOfWorks;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ChildControls;
using Quabevo.Core.ViewModelComponent.EventComponents;
using Quabevo.Core.ViewModelComponent.FormComponents;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.DataGridHelpers.FSDataGrid;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.PurchaseRequisition.ViewModels;
using Quabevo.Module.Interface.PurchaseRequisition.Views;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Product.IRepositories;
using Quabevo.Module.Product.Views;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.BaseBill.Repositories;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.PurchaseRequisition.Repositories;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.Contract.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using NHibernate.Criterion;
using Quabevo.Domain.Modules.Suppliers;
using System.Data;
using WPFToolkit.Controls;
using Quabevo.Module.Interface.ReturnedInfo.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;

#endregion

namespace Quabevo.Module.Product.ViewModels
{
    internal partial class NormalProductListManagerViewModel : NormalStatusListManagerViewModel<ProdInfo>, INormalProductListManagerViewModel
    {

        /// <summary>
        /// 加载采购订单历史信息
        /// </summary>
        /// <param name="currentInfo"></param>
        /// <returns></returns>
        private List<PurchaseOrderHis> GetPurchaseOrderHisData(ProdInfo currentInfo)
        {
            var purHisInfos = new List<PurchaseOrderHis>();
            var sb = new StringBuilder();
            // CustomBillNo joins BillNoCustomPart with BillNo from its third character on, so the
            // first two characters of BillNo are dropped; DISTINCT removes rows that repeat in
            // every selected column.
            sb.AppendLine("select distinct b.SupplierName,b.PurchaseOrderDate,b.BillNo,b.BillNoCustomPart||substr(b.BillNo,3) CustomBillNo,");
            // A null IsDemo is read as 0, so such a row later maps to a non-demo entry.
            sb.AppendLine("b.DeliveryDeadlineDate,a.UnitPrice,a.Quantity,a.DeductAmount,a.Amount,ifnull(b.IsDemo,0) IsDemo  from BILL_PROD_INFO a");
            sb.AppendLine("inner join  BILL_PURCHASE_ORDER b on b.BillNo=a.FK_BILL_NO and b.IsDeleted=0 ");
            // The product number is inserted as text inside single quotes, so EscapeSqlText must
            // run first or a quote in ProdNo would end the literal early.
            sb.AppendLine(string.Format("where a.ProdNo='{0}'", EscapeSqlText(currentInfo.ProdNo)));
            sb.AppendLine("Order by b.PurchaseOrderDate Desc");

            // When GetData returns null, no rows are added and the shared collection below is
            // still cleared, leaving it empty.
            var datatable = GetData(sb.ToString());
            if (datatable != null)
            {
                foreach (DataRow datarow in datatable.Rows)
                {
                    // SingleOrDefault gives a null supplier when no name matches and throws when
                    // two suppliers share the name; only an IsDemo value of exactly 1 counts as
                    // demo.
                    var info = PurchaseOrderHis.New(SupplierInfos.SingleOrDefault(supp => supp.SupplierName == datarow["SupplierName"].ToString()),
                        ConvertToNullable<DateTime?>(datarow["PurchaseOrderDate"]), datarow["BillNo"].ToString(), datarow["CustomBillNo"].ToString(),
                        ConvertToNullable<DateTime?>(datarow["DeliveryDeadlineDate"]), ConvertToNullable<decimal?>(datarow["UnitPrice"]),
                        ConvertToNullable<double?>(datarow["Quantity"]), ConvertToNullable<decimal?>(datarow["DeductAmount"]), ConvertToNullable<decimal?>(datarow["Amount"])
                        , datarow["IsDemo"].ToString().SafelyConvertTo<int>() == 1
                        );
                    purHisInfos.Add(info);
                }
            }
            // The shared collection is replaced rather than appended to, so loading twice does not
            // repeat entries.
            PurchaseOrderHiss.Clear();
            PurchaseOrderHiss.AddRange(purHisInfos);
            return purHisInfos;
        }

        private static string EscapeSqlText(string value)
        {
            // Each single quote is doubled, the standard SQL escape inside a quoted literal; for
            // example A'B becomes A''B, and null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 生成采购订单
        /// </summary>
        public void OrderFromPurchaseOrder(PurchaseOrderHis info)
        {
            var selectprodInfo = this.GetCurrentInfo();
            var billrpt = IocApp.Get<IPurchaseOrderBillRepository>();

            // Every purchase order bill is loaded and the match by BillNo is done in memory; if
            // the bill no longer exists nothing is shown.
            var purOrderBillInfo = billrpt.Query<PurchaseOrderBillInfo>().List().SingleOrDefault(item => item.BillNo == info.BillNo);
            if (purOrderBillInfo == null) return;
            // ToList takes the matching lines before Clear runs; a deferred query here would read
            // the already emptied collection and keep nothing.
            var removeitems = purOrderBillInfo.ProdInfos.Where(prod => prod.ProdNo == selectprodInfo.ProdNo).ToList();
            purOrderBillInfo.ProdInfos.Clear();
            foreach (var removet in removeitems)
            {
                purOrderBillInfo.ProdInfos.Add(removet);

            }
            // The bill now holds only the lines for the selected product, and a copy of it opens
            // as a new single bill, so the user starts a fresh order from the earlier one.
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.NewAddSingle, PurchaseOrderBillInfo.Copy(purOrderBillInfo));
        }
        public void ReadPurchaseOrderBill(PurchaseOrderHis info)
        {
            var vm = IocApp.Get<IOnlyReadPurchaseOrderBillDetailViewModel>();

            // The bill is loaded again by its number rather than taken from the history row, which
            // only carries summary fields.
            var purOrderBillInfo = IocApp.Get<IPurchaseOrderBillRepository>().GetByNo<PurchaseOrderBillInfo>(info.BillNo);
            // The mode is set before InitRead, so the view model already knows it is read-only
            // when it receives the bill.
            vm.DetailViewModelMode = DetailViewModelMode.ReadSingle;
            vm.InitRead(purOrderBillInfo);
            ViewManager.ShowDialog(vm);

        }

        public void ReadBillSupplier(IProdBillHis his)
        {
            var vm = IocApp.Get<IOnlyReadSupplierDetailViewModel>();
            // The supplier is looked up again by number so the read-only view gets a fresh record.
            // The history loaders can leave his.SupplierInfo null when the name is not matched,
            // and then there is no supplier to show.
            if (his.SupplierInfo == null) return;
            // SingleOrDefault yields null when no supplier has that number and throws if more than
            // one does.
            var suppInfo = IocApp.Get<ISupplierRepository>().Query<SupplierInfo>(x => x.SupplierNo == his.SupplierInfo.SupplierNo).SingleOrDefault();
            vm.DetailViewModelMode = DetailViewModelMode.ReadSingle;
            vm.InitRead(suppInfo);
            ViewManager.ShowDialog(vm);
        }

        #region 收货历史
        /// <summary>
        /// 加载时入库历史
        /// </summary>
        public List<ReceiveHis> ReceiveHises { get; set; }
        public ICollectionView ReceiveHisesCollectionView { get; set; }

        public decimal AverageUnitPriceInReceiveHis
        {
            get
            {
                // Both a missing list and an empty list give 0, so the property can be read before
                // any history has loaded.
                if (ReceiveHises == null) return 0;
                var count = ReceiveHises.Count;
                if (count == 0) return 0;
                // This is a weighted average: total amount divided by total quantity, not a mean
                // of unit prices. With amounts 100 and 50 and quantities 10 and 5 it gives 150 /
                // 15 = 10. Null amounts and quantities are skipped by Sum, the double total goes
                // through its string form to become a decimal, and the quantity total has to be
                // non-zero for the division.
                return
                    ReceiveHises.Select(x => x.Amount).Sum().Value
                    / decimal.Parse(ReceiveHises.Select(x => x.Quantity).Sum().Value.ToString())
                    ;
            }
        }
        private IDictionary<string, IList<ReceiveHis>> ReceiveHisesDic { get; set; }
        /// <summary>
        /// 加载收货历史信息
        /// </summary>
        private List<ReceiveHis> GetReceiveHisData(ProdInfo currentInfo)
        {
            var receiveHisInfos = new List<ReceiveHis>();

            var sb = new StringBuilder();
            // There is no CustomBillNo and no delivery deadline here, unlike the purchase-order
            // query.
            sb.AppendLine("select distinct b.SupplierName,b.ReceiverDate,b.BillNo,");
            sb.AppendLine("a.UnitPrice,c.ActualReceivedQuantity,a.DeductAmount,a.Amount,ifnull(b.IsDemo,0) IsDemo from BILL_PROD_INFO a");
            sb.AppendLine("inner join  BILL_RECEIVER b on b.BillNo=a.FK_BILL_NO and b.IsDeleted=0 ");

            // Rows are joined on the same ID, so each product line is paired with its receiving
            // record, which supplies the actually received quantity.
            sb.AppendLine("inner join BILL_PROD_INFO_OF_RECEIVER c on a.ID=c.ID");
            sb.AppendLine(string.Format("where a.ProdNo='{0}'", EscapeSqlText(currentInfo.ProdNo)));
            sb.AppendLine("order by b.ReceiverDate desc ");


            // A null result from GetData adds no rows, but ReceiveHises is still cleared below.
            var datatable = GetData(sb.ToString());
            if (datatable != null)
            {
                foreach (DataRow datarow in datatable.Rows)
                {
                    // The quantity passed here is ActualReceivedQuantity, so the average unit
                    // price uses what was received rather than what was ordered.
                    var info = ReceiveHis.New(SupplierInfos.SingleOrDefault(supp => supp.SupplierName == datarow["SupplierName"].ToString()),
                        ConvertToNullable<DateTime?>(datarow["ReceiverDate"]), datarow["BillNo"].ToString(), ConvertToNullable<decimal?>(datarow["UnitPrice"]),
                        ConvertToNullable<double?>(datarow["ActualReceivedQuantity"]), ConvertToNullable<decimal?>(datarow["DeductAmount"]), ConvertToNullable<decimal?>(datarow["Amount"]),
                        datarow["IsDemo"].ToString().SafelyConvertTo<int>() == 1
                        );
                    receiveHisInfos.Add(info);
                }
            }
            // ReceiveHises must already be set before this runs, because its contents are cleared
            // and refilled rather than replaced with a new list.
            ReceiveHises.Clear();
            ReceiveHises.AddRange(receiveHisInfos);
            return receiveHisInfos;

        }

        public void ReadReceiverBill(ReceiveHis info)
        {
            var vm = IocApp.Get<IOnlyReadReceiverBillDetailViewModel>();
            // The receiver bill is fetched by number and shown in a read-only dialog, the same
            // steps as ReadPurchaseOrderBill.
            var rcvBillInfo = IocApp.Get<IReceiverBillRepository>().GetByNo<ReceiverBillInfo>(info.BillNo);
            vm.DetailViewModelMode = DetailViewModelMode.ReadSingle;
            vm.InitRead(rcvBillInfo);
            ViewManager.ShowDialog(vm);
        }
        #endregion
    }
}
