/*
 * Holds one purchase order history entry as a plain data object behind IContractBillHis. Rows are
 * built through the static New factory, which copies each argument into its matching property.
 * Nothing in this class checks, converts or computes values; display formatting is left to whoever
 * binds to these properties.
 */
using System;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Service;
using Caliburn.Micro;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure.Helpers;
using System.Windows;

namespace Quabevo.View.Contract.ViewModels
{
    /// <summary>
    /// 采购订单历史单据
    /// </summary>
    public class PurchaseOrderHis : IContractBillHis
    {
        public string BillNo { get; set; }


        public string CustomBillNo { get; set; }

        /// <summary>
        /// 订单日期
        /// </summary>
        public DateTime? PurchaseOrderDate { get; set; }

        /// <summary>
        /// 交货日期
        /// </summary>
        public DateTime? DeliveryDeadlineDate { get; set; }

        /// <summary>
        /// 产品摘要
        /// </summary>
        public string ProdAbstract { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        public decimal? Amount { get; set; }

        /// <summary>
        /// Each argument is stored as given, so a null date, summary or amount stays null on the
        /// record. The parameter CustomBillNo shares the property's name, so in the initializer the
        /// left side is the property and the right side is the parameter.
        /// </summary>
        public static PurchaseOrderHis New(DateTime? purchaseOrderDate, string billNo, string CustomBillNo, DateTime? deliveryDeadlineDate, string prodAbstract,decimal? amount)
        {
            PurchaseOrderHis purchaseOrderHis = new PurchaseOrderHis()
            {
                PurchaseOrderDate = purchaseOrderDate,
                BillNo = billNo,
                DeliveryDeadlineDate = deliveryDeadlineDate,
                Amount = amount,
                ProdAbstract = prodAbstract,
                CustomBillNo = CustomBillNo
            };

            return purchaseOrderHis;
        }
    }
}
