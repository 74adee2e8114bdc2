/*
 * Tells DapperExtensions how UnitCostHistory maps to its table. Id goes to column ID as an
 * identity key the database assigns on insert, and the other properties map to columns of the same
 * name.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class UnitCostHistoryMapper : ClassMapper<UnitCostHistory>
    {
        public UnitCostHistoryMapper()
        {
            this.Table("UnitCostHistory");
            this.Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            this.Map(f => f.ProdNo).Column("ProdNo");
            this.Map(f => f.UnitCost).Column("UnitCost");
            this.Map(f => f.RecordDate).Column("RecordDate");

            // 通用字段
            this.Map(f => f.IsDeleted).Column("IsDeleted");
            this.Map(f => f.AddedTime).Column("AddedTime");
            this.Map(f => f.UpdatedTime).Column("UpdatedTime");
        }
    }
}
