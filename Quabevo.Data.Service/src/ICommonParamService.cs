using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    using Entity;
    /// <summary>
    /// Service for common parameters, grouped by CommonParamType.
    /// </summary>
    public interface ICommonParamService : Interface.ICommonHandler<CommonParam>
    {
        /// <summary>
        /// 获取所有参数
        /// </summary>
        /// <returns>所有参数</returns>
        IEnumerable<CommonParam> GetList();
        /// <summary>
        /// Returns a separate copy of the parameter with this Id, to be edited before saving.
        /// </summary>
        CommonParam GetMirror(long Id);
        /// <summary>
        /// 生成排序代码
        /// </summary>
        /// <param name="paramType">参数类型</param>
        /// <returns>生成排序代码</returns>
        int GenerateOrderNo(CommonParamType paramType);

        /// <summary>
        /// Duplicate checks run before saving. Name and order number are each checked on their own.
        /// </summary>
        bool IsSameParamName(CommonParam info);

        bool IsSameOrderNo(CommonParam info);

        /// <summary>
        /// With includeNone true, the list also contains the [None] entry.
        /// </summary>
        IList<UnitParam> GetUnitParams(bool includeNone = true);

        IEnumerable<CommonParam> GetParams(CommonParamType paramType, bool includeNone = true);

        /// <summary>
        /// The same by the type's name, e.g. "DeliveryModeParam".
        /// </summary>
        IEnumerable<CommonParam> GetParams(string paramType, bool includeNone = true);
        /// <summary>
        /// 检查参数使用情况（是否被引用）
        /// </summary>
        /// <param name="paramType"></param>
        /// <param name="paramName"></param>
        /// <returns></returns>
        bool CheckCommonParam(CommonParamType paramType, string paramName);

        /// <summary>
        /// Saves several parameters in one call.
        /// </summary>
        void Save(List<CommonParam> infos);
        void Save(CommonParam item);

        /// <summary>
        /// Departments are the parameters of type Department; includeNone appends the "无" entry.
        /// </summary>
        IEnumerable<CommonParam> GetDepartmentParams(bool includeNone = true);

        /// <summary>
        /// The product numbering rule; null while none is stored.
        /// </summary>
        Quabevo.Data.Entity.Infrastructure.Coding_Rule GetCodingRule();
        void InitCodingRule(Quabevo.Data.Entity.Infrastructure.Coding_Rule codingRule);
        void UpdateCodingRule(Quabevo.Data.Entity.Infrastructure.Coding_Rule codingRule);

    }
}
