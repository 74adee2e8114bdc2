/*
 * Holds one purchase order shown as a delay alert: its bill numbers, order and deadline dates,
 * product summary and status, and the days remaining. The static New factory fills every property
 * in one call. IsDemo keeps a nullable backing field but never reads back as null.
 */
using System;

namespace Quabevo.View.Home.ViewModels
{
    public class OrderDelayInfo : IMessageCenterInfo
    {
        /// <summary>
        /// Starts at false, so a new instance reads as non-demo before anything is assigned.
        /// </summary>
        private Boolean? _isDemo = false;

        public String BillNo { get; set; }

        public String CustomBillNo { get; set; }

        public DateTime PurchaseOrderDate { get; set; }

        public String ProdAbstract { get; set; }

        public int ProdInfoCont { get; set; }

        public String ProdStatus { get; set; }

        public DateTime DeliveryDeadlineDate { get; set; }

        public int DaysRemaining { get; set; }

        public Boolean? IsDemo
        {
            // A null assignment is stored as null but read back as false, so bindings see only
            // true or false.
            get { return _isDemo ?? false; }
            set { _isDemo = value; }
        }

        /// <summary>
        /// Positional factory with several adjacent string arguments whose swaps the compiler won't
        /// catch. When prodInfoCont is omitted, ProdInfoCont becomes 0.
        /// </summary>
        public static OrderDelayInfo New(String billNo, String custombillNo, DateTime purchaseOrderDate, String prodAbstract,
            String prodStatus, DateTime deliveryDeadlineDate, int daysRemaining, Boolean? isDemo, int prodInfoCont = 0)
        {
            OrderDelayInfo info = new OrderDelayInfo
            {
                BillNo = billNo,
                CustomBillNo = custombillNo,
                PurchaseOrderDate = purchaseOrderDate,
                ProdAbstract = prodAbstract,
                ProdStatus = prodStatus,
                DeliveryDeadlineDate = deliveryDeadlineDate,
                DaysRemaining = daysRemaining,
                IsDemo = isDemo,
                ProdInfoCont = prodInfoCont

            };
            return info;
        

        }
    }
}
