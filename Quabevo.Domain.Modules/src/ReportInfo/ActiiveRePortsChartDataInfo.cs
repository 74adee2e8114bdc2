/*
 * Defines plain data rows for a chart: the base class holds supplier, product and project names,
 * and the derived class adds an amount and a date. The properties only read and write their
 * fields, with no notification or checks.
 */
namespace Quabevo.Domain.Modules.ReportInfo
{
    public class ActiiveRePortsChartDataInfo : BaseActiiveRePortsChartDataInfo
    {
        private decimal _amount;
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }


        /// <summary>
        /// Date is kept as text, so sorting by it follows string order, not calendar order.
        /// </summary>
        private string _date;
        public string Date
        {
            get { return _date; }
            set { _date = value; }
        }


    }

    public class BaseActiiveRePortsChartDataInfo
    {
        private string _supplierName;
        public string SupplierName
        {
            get { return _supplierName; }
            set { _supplierName = value; }
        }


        private string _prodName;
        public string ProdName
        {
            get { return _prodName; }
            set { _prodName = value; }
        }

        private string _projectName;
        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }
    }
}
