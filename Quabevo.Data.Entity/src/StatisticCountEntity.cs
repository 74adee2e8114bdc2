/*
 * Carries counters as public long fields on an Entity, one for each kind of record. They cover
 * products and category levels, suppliers, purchasing documents and the lines on them, stock
 * movements, payments, invoices and schedules. Nothing in the class sets or derives them, so each
 * starts at 0 until assigned.
 */
namespace Quabevo.Data.Entity
{
    public class StatisticCountEntity:Entity
    {
        /// <summary>
        /// These are fields, not properties, so they have no accessors and raise no change
        /// notification.
        /// </summary>
        public long InfraInfoNum;
        public long ProdNum;
        public long ProdCategoryFirstNum;
        public long ProdCategorySecondNum;
        public long ProdCategoryThirdNum;
        public long SupplierNum;
        public long SupplierGroupNumodNum;
        public long ContractProdNum;
        public long PurchaseRequisitionProdNum;
        public long InquireProdNum;
        public long QuoteProdNum;
        public long PurchaseOrderProdNum;
        public long ReceivedProdNum;
        public long ReturnedProdNum;
        public long ContractNum;
        public long PurchaseRequisitionNum;
        public long InquireNum;
        public long QuoteNum;
        public long PurchaseOrderNum;
        public long ReceivedNum;
        public long ReturnedNum;
        public long PaymentRecordNum;
        public long EnterWarehouseNum;
        public long OutWarehouseNum;
        public long InvoiceNum;
        public long ScheduleInfoNum;
        public long PurchaseOrderToReceiverNum;
        public long PurchaseOrderToEnterWarehouseNum;
        public long ReceiverToEnterWarehouseNum;
        public long EnterToOutWarehouseNum;
        public long threedaysAllcount;
        public long threedaysdeliverycount;
        public long beforetodayAllRemindcount;
        public long beforetodayAlldeliveryRemindcount;
        public long beforetodayAllcount;
        public long beforetodayAlldeliverycount;
    }
}
