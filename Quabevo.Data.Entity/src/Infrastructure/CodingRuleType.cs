using System.Linq.Expressions;
using Quabevo.Core.Infrastructure;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Infrastructure
{
    /// <summary>
    /// 编码规则类型
    /// </summary>
    public enum CodingRuleType
    {
        /// <summary>
        /// 自定义
        /// </summary>
        Custom = 0,

        /// <summary>
        /// 系统
        /// </summary>
        System = 1
    }
}
