/*
 * Models one product line on a goods-receipt bill, adding the received quantity, the difference,
 * the original price and the discount to the fields it inherits from ProdInfoOfBill. Each setter
 * stores its value in the backing field and then calls NotifyOfPropertyChange for that property.
 * Three static Copy overloads each start from New() and fill the new line from a catalogue
 * product, another receipt line or a purchase-order line.
 */
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 进货单上的物料信息
    /// </summary>
    public partial class ProdInfoOfReceiverBillInfo : ProdInfoOfBill
    {
        //折扣
        private int? _discountRate;
        //实收数量
        private double? _actualReceivedQuantity;
        //差异数
        private double? _differentQuantity;
        //原价
        private decimal? _originalPrice;

        /// <summary>
        /// 实收数量
        /// </summary>
        public virtual double? ActualReceivedQuantity
        {
            get { return _actualReceivedQuantity; }
            set
            {
                _actualReceivedQuantity = value;
                // The field is assigned before the notification, so any handler that reads
                // ActualReceivedQuantity back sees the new value.
                NotifyOfPropertyChange(() => ActualReceivedQuantity);
            }
        }
        /// <summary>
        /// 差异数
        /// </summary>
        public virtual double? DifferentQuantity
        {
            get { return _differentQuantity; }
            set
            {
                _differentQuantity = value;
                NotifyOfPropertyChange(() => DifferentQuantity);
            }
        }

        /// <summary>
        /// 原价
        /// </summary>
        public virtual decimal? OriginalPrice
        {
            get { return _originalPrice; }
            set
            {
                _originalPrice = value;
                NotifyOfPropertyChange(() => OriginalPrice);
            }
        }

        /// <summary>
        /// 折扣
        /// </summary>
        public virtual int? DiscountRate
        {
            get { return _discountRate; }
            set
            {
                _discountRate = value;
                NotifyOfPropertyChange(() => DiscountRate);
            }
        }

        /// <summary>
        /// Takes only identity and description fields (name, description, unit, product numbers,
        /// IsDemo) from the product. Price, quantity, amount, remarks and the receipt-specific
        /// fields stay as New() leaves them.
        /// </summary>
        public static ProdInfoOfReceiverBillInfo Copy(ProdInfo info)
        {
            var sb = New();
            sb.ProdName = info.ProdName;
            sb.DescItem = info.DescItem;
            sb.Unit = info.Unit;
            sb.ProdNo = info.ProdNo;
            sb.ProdCustomNo = info.ProdCustomNo;
            sb.IsDemo = ((NotifyEntity)info).IsDemo;
            return sb;
        }

        /// <summary>
        /// Copies a receipt line field by field into a new object, including the received and
        /// difference quantities. OriginalPrice and DiscountRate are not carried over by this or
        /// any other overload, so the copy holds whatever New() gives them.
        /// </summary>
        public static ProdInfoOfReceiverBillInfo Copy(ProdInfoOfReceiverBillInfo info)
        {
            var sb = New();
            sb.ProdName = info.ProdName;
            sb.DescItem = info.DescItem;
            sb.Unit = info.Unit;
            sb.UnitPrice = info.UnitPrice;
            sb.Amount = info.Amount;
            sb.Quantity = info.Quantity;
            sb.ActualReceivedQuantity = info.ActualReceivedQuantity;
            sb.DifferentQuantity = info.DifferentQuantity;
            sb.Remarks = info.Remarks;
            sb.ProdNo = info.ProdNo;
            sb.ProdCustomNo = info.ProdCustomNo;
            sb.DeductAmount = info.DeductAmount;
            sb.IsDemo = info.IsDemo;
            return sb;
        }

        /// <summary>
        /// 采购定单上的产品复制到进货单上
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static ProdInfoOfReceiverBillInfo Copy(ProdInfoOfPurchaseOrder info)
        {
            // Turns a purchase-order line into a receipt line. The ordered quantity, price,
            // deduction and amount come across, while ActualReceivedQuantity and DifferentQuantity
            // stay as New() leaves them, ready to be filled in on the receipt.
            var sb = New();
            sb.ProdName = info.ProdName;
            sb.DescItem = info.DescItem;
            sb.Unit = info.Unit;
            sb.UnitPrice = info.UnitPrice;
            sb.Quantity = info.Quantity;    
            sb.Remarks = info.Remarks;
            sb.DeductAmount = info.DeductAmount;
            sb.Amount = info.Amount;
            sb.ProdNo = info.ProdNo;
            sb.ProdCustomNo = info.ProdCustomNo;
            sb.IsDemo = ((NotifyEntity)info).IsDemo;
            return sb;
        }
    }
}
