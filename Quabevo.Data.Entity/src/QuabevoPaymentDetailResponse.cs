/*
 * Defines the response envelope for one purchase payment bill, read from its "data" JSON field.
 * Also defines a DapperExtensions class map that binds purchase payment bills to the
 * BILL_PURCHASE_PAYMENT table, with each column named after its property.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using DapperExtensions.Mapper;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace Quabevo.Data.Entity
{
    public class QuabevoPaymentDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public PurchasePaymentBillInfo Info { get; set; }
    }


    /// <summary>
    /// Ten properties are mapped explicitly, and any property of the bill not listed here is not
    /// bound to a column by this mapper.
    /// </summary>
    public class CustomPurchasePaymentMapper : ClassMapper<PurchasePaymentBillInfo>
    {
        public CustomPurchasePaymentMapper()
        {
            Table("BILL_PURCHASE_PAYMENT");
            // Id is an identity key, so the database generates its value on insert.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.PaymentDate).Column("PaymentDate");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.Remarks).Column("Remarks");
        }
    }
}
