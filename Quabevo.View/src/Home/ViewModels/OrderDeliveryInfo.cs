/*
 * Builds a delivery alert for the home message center from a purchase order bill entity. The New
 * factory copies the bill's identity, dates, summary, status and demo flag, and counts its product
 * lines. The caller supplies the day count separately.
 */
using Quabevo.Data.Entity;
using System;

namespace Quabevo.View.Home.ViewModels
{
    public class OrderDeliveryInfo : IMessageCenterInfo
    {
        private Boolean? _isDemo = false;

        public String BillNo { get; set; }

        public String CustomBillNo { get; set; }

        public DateTime PurchaseOrderDate { get; set; }

        public String ProdAbstract { get; set; }

        public int ProdInfoCont { get; set; }

        public String ProdStatus { get; set; }

        public DateTime DeliveryDeadlineDate { get; set; }

        public int DaysOverDue { get; set; }

        public Boolean? IsDemo
        {
            get { return _isDemo ?? false; }
            set { _isDemo = value; }
        }

        /// <summary>
        /// The daysRemaining argument is stored in DaysOverDue unchanged. ProdInfoCont is the
        /// number of items in the bill's UIProdInfos.
        /// </summary>
        public static OrderDeliveryInfo New(PurchaseOrderBillInfo info, int daysRemaining)
        {
            // The bill's PurchaseOrderDate and DeliveryDeadlineDate are read through .Value, so
            // both must be set. A null date throws InvalidOperationException here.
            return new OrderDeliveryInfo
            {
                BillNo = info.BillNo,
                CustomBillNo = info.CustomBillNo,
                PurchaseOrderDate = info.PurchaseOrderDate.Value,
                ProdAbstract = info.ProdAbstract,
                ProdStatus = info.ProdStatus,
                DeliveryDeadlineDate = info.DeliveryDeadlineDate.Value,
                DaysOverDue = daysRemaining,
                IsDemo = info.IsDemo,
                ProdInfoCont = info.UIProdInfos.Count
            };
        }
    }
}
