/*
 * A static lookup table maps a report's Entitle string to a category and a chart style.
 * InitReportContainer builds it lazily, and ConvertCollection in the other part of this class
 * reads it to tag records. The enums' integer values are what end up, as decimal strings, on each
 * record. Category names come from a separate dictionary that GetReportTypeName fills on first
 * use.
 */
using System;
using System.Collections.Generic;

namespace Quabevo.View.Report.ViewModels
{
    public partial class ReportRecordCollection
    {
        /// <summary>
        /// Backing field for the ReportType property declared in the other part of this partial
        /// class.
        /// </summary>
        private string _reportType;
        /// <summary>
        /// Backing field for the ReportTypeName property declared in the other part of this partial
        /// class.
        /// </summary>
        private string _reportTypeName;
        /// <summary>
        /// Item1 is the Entitle key, Item2 the category and Item3 the display style; lookups scan
        /// in list order and take the first match, so a duplicate key would be shadowed by the
        /// earlier entry.
        /// </summary>
        private static IList<Tuple<string, ReportRecordType, ReportRecordDisplayType>> _reportTypeContainer;

        /// <summary>
        /// Category-to-name map, shared by all instances and filled the first time
        /// GetReportTypeName runs.
        /// </summary>
        private static Dictionary<ReportRecordType, string> _reportTypeNameContainer;

        /// <summary>
        /// ConvertCollection stores these as the number's string, so a BarChart entry gives
        /// DisplayIconType "3".
        /// </summary>
        public enum ReportRecordDisplayType
        {
            PieChart = 0x01,//饼状图
            TrendChart = 0x02,//折线图
            BarChart = 0x03,//柱状图
            TableOnly = 0x04//表格
        }

        /// <summary>
        /// Stored on records as the number's string, for example Payment gives ReportType "5";
        /// GetReportTypeName parses that string back into this enum to find the display name.
        /// </summary>
        public enum ReportRecordType
        {
            Other=0x00,
            PurchaseRequisition = 0x01,
            Order = 0x02,
            ReceiveAndReturn = 0x03,
            Warehouse = 0x04,
            Payment = 0x05
        }

        /// <summary>
        /// Runs its body once; any later call finds the list already built and returns immediately.
        /// </summary>
        private static void InitReportContainer()
        {
            if (_reportTypeContainer != null) return;
            _reportTypeContainer =
                new List<Tuple<string, ReportRecordType, ReportRecordDisplayType>>();

            // Keys are compared with ==, which is exact and case-sensitive, so each Entitle must
            // match its key character for character.
            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("WarehouseProdJournalAccount",
                ReportRecordType.Warehouse, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("SupplyProdJournalAccount",
                ReportRecordType.ReceiveAndReturn, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("WarehouseProdAggregate",
              ReportRecordType.Warehouse, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("ProductOrderJournalAccount",
              ReportRecordType.Order, ReportRecordDisplayType.TrendChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("PurchaseProdJournalAccount",
              ReportRecordType.ReceiveAndReturn, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("SupplyProdAggregate",
              ReportRecordType.ReceiveAndReturn, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("WarehouseProdDetail",
             ReportRecordType.Warehouse, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("PurchaseProdAggregate",
             ReportRecordType.ReceiveAndReturn, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("PaymentrecordAggregate",
           ReportRecordType.Payment, ReportRecordDisplayType.PieChart));

            // Reports with no business category are grouped under Other, which GetReportTypeName
            // also maps to a name.
            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("ProjectAggregate",
           ReportRecordType.Other, ReportRecordDisplayType.BarChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("ProjectProdDetail",
           ReportRecordType.Other, ReportRecordDisplayType.TableOnly));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("SupplyProdDetail",
           ReportRecordType.ReceiveAndReturn, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("PurchaseProdDetail",
           ReportRecordType.ReceiveAndReturn, ReportRecordDisplayType.PieChart));


            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("ProductPurchaseOrderAggregate",
           ReportRecordType.Order, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("SupplierPurchaseOrderAggregate",
           ReportRecordType.Order, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("ProductPurchaseOrderDetail",
           ReportRecordType.Order, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("SupplierPaymentRecordJournalAccount",
           ReportRecordType.Payment, ReportRecordDisplayType.PieChart));


            // This entry is filed under the Warehouse category with a table-only display.
            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("SupplierOrderTraceDetail",
           ReportRecordType.Warehouse, ReportRecordDisplayType.TableOnly));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("RequisitionProdAggregate",
            ReportRecordType.PurchaseRequisition, ReportRecordDisplayType.TableOnly));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("SupplierOTDContrastTable",
           ReportRecordType.Other, ReportRecordDisplayType.BarChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("SupplierOrderJournalAccount",
           ReportRecordType.Order, ReportRecordDisplayType.PieChart));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("RequisitionProdDetail",
           ReportRecordType.PurchaseRequisition, ReportRecordDisplayType.TableOnly));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("RequisitionDepartmentDetail",
           ReportRecordType.PurchaseRequisition, ReportRecordDisplayType.TableOnly));

            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("SupplierReturnRateContrastTable",
           ReportRecordType.ReceiveAndReturn, ReportRecordDisplayType.BarChart));

            // A record whose Entitle matches none of these keys keeps whatever ReportType and
            // DisplayIconType it already had.
            _reportTypeContainer.Add(new Tuple<string, ReportRecordType, ReportRecordDisplayType>("ProductWareHouseAmoutDetail",
           ReportRecordType.Warehouse, ReportRecordDisplayType.PieChart));



        }
    }
}
