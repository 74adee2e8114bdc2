using Quabevo.Data.Entity.Infrastructure;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// 编码规则引擎的接口
    /// </summary>
    public interface ICoding_RuleRepository
    {
        /// <summary>
        /// 获得编号规则
        /// </summary>
        Coding_Rule GetCodingRule();

        /// <summary>
        /// 更新编号规则
        /// </summary>
        /// <param name="codingRule">编号对象实体</param>
        void UpdateCodingRule(Coding_Rule codingRule);

        /// <summary>
        /// 初始化编号
        /// </summary>
        /// <param name="CurrentInfo"></param>
        void InitCodingRule(Coding_Rule CurrentInfo);
    }
}
