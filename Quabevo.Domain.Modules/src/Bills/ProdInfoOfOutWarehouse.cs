/*
 * Builds outbound-bill product lines through three Copy overloads, each starting from a fresh
 * instance returned by New() and assigning fields one by one. Copying from a catalogue product
 * takes only identity and descriptive fields. Copying from another outbound line or from an
 * inbound line also carries price, quantity, amount and remarks.
 */
namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 出库单据中的产品信息表
    /// </summary>
    public partial class ProdInfoOfOutWarehouse : ProdInfoOfBill
    {
        /// <summary>
        /// Unit price, quantity, amount and remarks are not set here, so they keep whatever New()
        /// gives them.
        /// </summary>
        public static ProdInfoOfOutWarehouse Copy(Products.ProdInfo info)
        {
            var value = New();
            value.ProdName = info.ProdName;
            value.DescItem = info.DescItem;
            value.Unit = info.Unit;
            value.ProdNo = info.ProdNo;
            value.ProdCustomNo = info.ProdCustomNo;
            value.IsDemo = info.IsDemo;
            return value;
        }

        public static ProdInfoOfOutWarehouse Copy(ProdInfoOfOutWarehouse info)
        {
            var value = New();
            value.ProdName = info.ProdName;
            value.DescItem = info.DescItem;
            value.Unit = info.Unit;
            value.UnitPrice = info.UnitPrice;
            value.Remarks = info.Remarks;
            value.Quantity = info.Quantity;
            value.Amount = info.Amount;
            value.ProdNo = info.ProdNo;
            value.ProdCustomNo = info.ProdCustomNo;
            value.IsDemo = info.IsDemo;
            return value;
        }

        /// <summary>
        /// Amount is copied from the inbound line as is, not recalculated from unit price and
        /// quantity.
        /// </summary>
        public static ProdInfoOfOutWarehouse Copy(ProdInfoOfEnterWarehouse info)
        {
            var value = New();
            value.ProdName = info.ProdName;
            value.DescItem = info.DescItem;
            value.Unit = info.Unit;
            value.UnitPrice = info.UnitPrice;
            value.Remarks = info.Remarks;
            value.Quantity = info.Quantity;
            value.Amount = info.Amount;
            value.ProdNo = info.ProdNo;
            value.ProdCustomNo = info.ProdCustomNo;
            value.IsDemo = info.IsDemo;
            return value;
        }
    }
}
