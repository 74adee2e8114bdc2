/*
 * Registers the ProdInfo table mapping with DapperExtensions, so generic get, insert, update and
 * delete calls use PROD_INFO and these column names. Only the properties mapped here are read or
 * written, so a new ProdInfo property also needs its own Map line below.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomProdInfoMapper : ClassMapper<ProdInfo>
    {
        public CustomProdInfoMapper()
        {
            // Queries built from this mapper name this table directly, so it must match the
            // table's name in the database.
            Table("PROD_INFO");
            // The database assigns Id on insert; callers never set it and treat Id 0 as new.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.ProdNo).Column("ProdNo");
            Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            Map(f => f.ProdName).Column("ProdName");
            Map(f => f.Unit).Column("Unit");
            Map(f => f.DescItem).Column("DescItem");
            Map(f => f.ReferencePrice).Column("ReferencePrice");
            Map(f => f.ProBarcode).Column("ProBarcode");
            // Five generic property slots are kept side by side, so a sixth needs its own column
            // and mapping.
            Map(f => f.PropValue1).Column("PropValue1");
            Map(f => f.PropValue2).Column("PropValue2");
            Map(f => f.PropValue3).Column("PropValue3");
            Map(f => f.PropValue4).Column("PropValue4");
            Map(f => f.PropValue5).Column("PropValue5");
            Map(f => f.SupplierNos).Column("SupplierNos");
            Map(f => f.Remarks).Column("Remarks");
            // Column names here repeat the property names exactly, including the uppercase foreign
            // key name.
            Map(f => f.FK_CAT_CODE).Column("FK_CAT_CODE");
            Map(f => f.OrderPrice).Column("OrderPrice");
            Map(f => f.SalePrice).Column("SalePrice");
            Map(f => f.Status).Column("Status");
            Map(f => f.ABCCategory).Column("ABCCategory");
        }
    }
}
