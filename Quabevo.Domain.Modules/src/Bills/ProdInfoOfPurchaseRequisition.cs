/*
 * Describes one product line on a purchase requisition, adding a purpose text that announces its
 * changes. New builds a bare line with no preset tax rate, and two Copy overloads fill it from a
 * generic product or from another requisition line.
 */
namespace Quabevo.Domain.Modules.Bills
{
    using Quabevo.Domain.Modules.Products;

    public class ProdInfoOfPurchaseRequisition : ProdInfoOfBill
    {
        private string _purpose;

        #region Properties

        /// <summary>
        /// 用途
        /// </summary>
        public virtual string Purpose
        {
            get
            {
                return this._purpose;
            }

            set
            {
                // Stored before notifying so handlers read the new purpose.
                this._purpose = value;
                this.NotifyOfPropertyChange(() => this.Purpose);
            }
        }

        #endregion

        #region

        public static ProdInfoOfPurchaseRequisition New()
        {
            return new ProdInfoOfPurchaseRequisition();
        }

        /// <summary>
        /// 拷贝产品组
        /// </summary>
        public static ProdInfoOfPurchaseRequisition Copy(ProdInfo info)
        {
            // From a generic product only name, description, unit and numbers come across;
            // purpose, quantity and prices stay unset.
            var copy = New();
            {
                copy.ProdName = info.ProdName;
                copy.DescItem = info.DescItem;
                copy.Unit = info.Unit;
                copy.ProdNo = info.ProdNo;
                copy.ProdCustomNo = info.ProdCustomNo;
                copy.IsDemo = info.IsDemo;
            }
            return copy;
        }

        /// <summary>
        /// 拷贝产品组
        /// </summary>
        public static ProdInfoOfPurchaseRequisition Copy(ProdInfoOfPurchaseRequisition info)
        {
            // Duplicating a requisition line is the only Copy that carries Purpose, along with
            // price, amount, quantity and deduction.
            var copy = New();
            {
                copy.ProdName = info.ProdName;
                copy.DescItem = info.DescItem;
                copy.Unit = info.Unit;
                copy.UnitPrice = info.UnitPrice;
                copy.Amount = info.Amount;
                copy.Quantity = info.Quantity;
                copy.Purpose = info.Purpose;
                copy.Remarks = info.Remarks;
                copy.ProdNo = info.ProdNo;
                copy.ProdCustomNo = info.ProdCustomNo;
                copy.DeductAmount = info.DeductAmount;
                copy.IsDemo = info.IsDemo;
            }
            return copy;
        }

        #endregion
    }
}
