/*
 * Maps ProdCategoryInfo onto the PROD_CATEGORY_INFO table, pairing each listed property with a
 * column of the same name; properties with no Map call are left out.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomProdCategoryMapper : ClassMapper<ProdCategoryInfo>
    {
        public CustomProdCategoryMapper()
        {
            Table("PROD_CATEGORY_INFO");
            // Identity key: DapperExtensions leaves ID out of inserts and takes the value the
            // database generates.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.CatCode).Column("CatCode");
            Map(f => f.OrderCode).Column("OrderCode");
            Map(f => f.CategoryName).Column("CategoryName");
            Map(f => f.Level).Column("Level");
            Map(f => f.ParentCatCode).Column("ParentCatCode");
        }
    }
}
