/*
 * Maps CommonParam to the INFRA_COMMON_PARAM table for DapperExtensions, naming each column
 * explicitly.
 */
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Common.LanguageEx;
using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 一般参数自定义映射
    /// </summary>
    public class CustomCommonParamMapper : ClassMapper<CommonParam>
    {
        public CustomCommonParamMapper()
        {
            Table("INFRA_COMMON_PARAM");

            // Identity key: DapperExtensions leaves Id out of inserts and reads the generated
            // value back.
            this.Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            // Maps the ParamType property, not its PARAM_TYPE alias, so the kind string is stored
            // in one column.
            this.Map(f => f.ParamType).Column("PARAM_TYPE");
            this.Map(f => f.IsDeleted).Column("IsDeleted");
            this.Map(f => f.AddedTime).Column("AddedTime");
            this.Map(f => f.ParamName).Column("ParamName");
            this.Map(f => f.OrderNo).Column("OrderNo");
            this.Map(f => f.UpdatedTime).Column("UpdatedTime");
        }
    }
}
