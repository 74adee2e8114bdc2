/*
 * Extends ProdReportInfo with the billing fields of one flow-detail row: unit price, deducted
 * amount, bill date and numbers, business type and remarks. Each property is a plain get and set
 * over its field, with no change notification or validation.
 */
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules;

namespace Quabevo.Domain.Modules.ReportInfo
{
    public class ReportFlowDetailInfo : ProdReportInfo
    {
        /// <summary>
        /// The amounts are nullable, so a row can leave price or deduction unset instead of showing
        /// zero.
        /// </summary>
        private decimal? unitPrice;
        private decimal? deductAmount;
        /// <summary>
        /// BillDate is held as text, not a DateTime, so its format is whatever the source supplies.
        /// </summary>
        private string billDate;
        private string billNo;
        private string customBillNo;
        private string businessType;
        private string remarks;

        public decimal? UnitPrice
        {
            get { return unitPrice; }
            set { unitPrice = value; }
        }
        public decimal? DeductAmount
        {
            get { return deductAmount; }
            set { deductAmount = value; }
        }

        public string BillDate
        {
            get { return billDate; }
            set { billDate = value; }
        }
        public string BillNo
        {
            get { return billNo; }
            set { billNo = value; }
        }

        public string CustomBillNo
        {
            get { return customBillNo; }
            set { customBillNo = value; }
        }
        public string BusinessType
        {
            get { return businessType; }
            set { businessType = value; }
        }
        public string Remarks
        {
            get { return remarks; }
            set { remarks = value; }
        }
    }
}
