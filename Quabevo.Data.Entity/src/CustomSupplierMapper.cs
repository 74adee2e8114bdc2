/*
 * Maps SupplierInfo to the SUPPLIER_INFO table for DapperExtensions. It also defines equality by
 * supplier number, so collections of suppliers can be deduplicated or looked up by that number
 * alone. Only properties listed in the mapper take part in generated SQL.
 */
using System.Collections.Generic;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Two suppliers with SupplierNo "S01" but different Ids count as equal, so Distinct keeps only
    /// the first of them.
    /// </summary>
    public class SupplierInfoComparer : IEqualityComparer<SupplierInfo>
    {
        public bool Equals(SupplierInfo x, SupplierInfo y)
        {
            return x.SupplierNo == y.SupplierNo;
        }
        /// <summary>
        /// Hashing on the same field as Equals keeps equal suppliers in one bucket, which requires
        /// a non-null SupplierNo.
        /// </summary>
        public int GetHashCode(SupplierInfo obj)
        {
            return obj.SupplierNo.GetHashCode();
        }
    }

    public class CustomSupplierMapper : ClassMapper<SupplierInfo>
    {
        public CustomSupplierMapper()
        {
            // Generated SQL uses this table name as written.
            Table("SUPPLIER_INFO");
            // The database assigns Id on insert; callers never set it and treat Id 0 as new.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.UserId).Column("UserId");
            Map(f => f.MemberId).Column("MemberId");
            Map(f => f.SupplierNo).Column("SupplierNo");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.SupplyProds).Column("SupplyProds");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.PropValue1).Column("PropValue1");
            Map(f => f.PropValue2).Column("PropValue2");
            Map(f => f.PropValue3).Column("PropValue3");
            Map(f => f.PropValue4).Column("PropValue4");
            Map(f => f.PropValue5).Column("PropValue5");
            Map(f => f.Status).Column("Status");
            // This column name keeps the uppercase form of its property.
            Map(f => f.GROUP_CODE).Column("GROUP_CODE");
            Map(f => f.ABCCategory).Column("ABCCategory");
        }
    }
}
