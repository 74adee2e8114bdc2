/*
 * Maps Coding_Rule onto INFRA_CODING_RULE. ID is the identity key and the other listed properties
 * use same-named columns; IsFixedFormat, IsRandomFormat and Isenable have no column.
 */
using DapperExtensions;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Infrastructure
{
    /// <summary>
    /// 编码规则映射实体对象
    /// </summary>
   public class CodingRuleClassMapper : ClassMapper<Coding_Rule>
   {
       public CodingRuleClassMapper()
       {
           Table("INFRA_CODING_RULE");
           Map(f => f.Id).Column("ID").Key(KeyType.Identity);
           Map(f => f.AddedTime).Column("AddedTime");
           Map(f => f.UpdatedTime).Column("UpdatedTime");
           Map(f => f.Module).Column("Module");
           Map(f => f.CodingRule).Column("CodingRule");
           Map(f => f.RulePrefix).Column("RulePrefix");
           Map(f => f.NotAutoFlag).Column("NotAutoFlag");
       }
   }
}
