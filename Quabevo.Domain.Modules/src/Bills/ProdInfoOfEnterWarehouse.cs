/*
 * Builds new enter-warehouse product lines from other product records. Each Copy overload starts
 * from a fresh New() instance, then copies the name, description, unit, product numbers and demo
 * flag, plus whatever price, quantity, amount and remark fields the source has. The overloads
 * share no state, and none of them changes its source.
 */
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Domain.Modules.Bills
{
    public partial class ProdInfoOfEnterWarehouse : ProdInfoOfBill
    {
        #region Static Methods
        /// <param name="info">基本信息</param>
        public static ProdInfoOfEnterWarehouse Copy(ProdInfo info)
        {
            // Only identity and descriptive fields come from a plain product, so UnitPrice,
            // Quantity, DeductAmount, Amount and Remarks keep the values New() gives them.
            var target = New();
            target.ProdName = info.ProdName;
            target.DescItem = info.DescItem;
            target.Unit = info.Unit;
            target.ProdNo = info.ProdNo;
            target.ProdCustomNo = info.ProdCustomNo;
            target.IsDemo = ((NotifyEntity)info).IsDemo;
            return target;
        }

        public static ProdInfoOfEnterWarehouse Copy(WarehouseInfo info)
        {
            var target = New();
            // When the stock record has no product attached, only Quantity is filled in, and
            // ProdNo stays unset even though it is read from the record itself.
            if (info.ProdInfo != null)
            {
                target.ProdName = info.ProdInfo.ProdName;
                target.DescItem = info.ProdInfo.DescItem;
                target.Unit = info.ProdInfo.Unit;
                // The stock record carries no price of its own, so the product's reference price
                // becomes the unit price.
                target.UnitPrice = info.ProdInfo.ReferencePrice;
                target.ProdNo = info.ProdNo;
                target.ProdCustomNo = info.ProdInfo.ProdCustomNo;
                target.IsDemo = info.IsDemo;
            }

            // A missing stock quantity becomes zero. For example, NowQuantity null gives Quantity
            // 0.0, and 12.5 gives 12.5.
            target.Quantity = (double)(info.NowQuantity ?? 0);
            return target;
        }

        /// <param name="info">基本信息</param>
        public static ProdInfoOfEnterWarehouse Copy(ProdInfoOfEnterWarehouse info)
        {
            // Produces a field-by-field duplicate of another enter-warehouse line, including
            // remarks, quantity, deduction and amount.
            var target = New();
            target.ProdName = info.ProdName;
            target.DescItem = info.DescItem;
            target.Unit = info.Unit;
            target.UnitPrice = info.UnitPrice;
            target.Remarks = info.Remarks;
            target.Quantity = info.Quantity;
            target.DeductAmount = info.DeductAmount;
            target.Amount = info.Amount;
            target.ProdNo = info.ProdNo;
            target.ProdCustomNo = info.ProdCustomNo;
            target.IsDemo = info.IsDemo;
            return target;
        }

        /// <param name="info">订货单基本信息</param>
        public static ProdInfoOfEnterWarehouse Copy(ProdInfoOfPurchaseOrder info)
        {
            var target = New();
            target.ProdName = info.ProdName;
            target.DescItem = info.DescItem;
            target.Unit = info.Unit;
            target.UnitPrice = info.UnitPrice;
            target.Quantity = info.Quantity;
            target.Remarks = info.Remarks;
            target.DeductAmount = info.DeductAmount;
            target.Amount = info.Amount;
            target.ProdNo = info.ProdNo;
            target.ProdCustomNo = info.ProdCustomNo;
            target.IsDemo = ((NotifyEntity)info).IsDemo;
            return target;
        }

        public static ProdInfoOfEnterWarehouse Copy(ProdInfoOfReceiverBillInfo info)
        {
            var target = New();
            target.ProdName = info.ProdName;
            target.DescItem = info.DescItem;
            target.Unit = info.Unit;
            // The quantity is the actually received amount, so the entered line follows what
            // arrived on the receiving bill.
            target.Quantity = info.ActualReceivedQuantity;
            target.UnitPrice = info.UnitPrice;
            target.DeductAmount = info.DeductAmount;
            target.Amount = info.Amount;
            target.Remarks = info.Remarks;
            target.ProdNo = info.ProdNo;
            target.ProdCustomNo = info.ProdCustomNo;
            target.IsDemo = ((NotifyEntity)info).IsDemo;
            return target;
        }
        #endregion
    }
}
