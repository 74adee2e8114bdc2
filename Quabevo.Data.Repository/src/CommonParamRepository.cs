/*
 * Reads, checks and writes common parameters stored in INFRA_COMMON_PARAM, where each row belongs
 * to a parameter type stored as the enum's name text. Callers check name and order-number
 * duplicates within a type before saving. The row Id decides whether a save inserts or updates.
 * Order numbers are spaced by OrderNoStep and fall back to NullOrderNo once MaxOrderNo would be
 * passed. Unit parameters are the UnitParam type's rows converted to their derived class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;

namespace Quabevo.Data.Repository
{
    public class CommonParamRepository : Respository<CommonParam>, ICommonParamRepository
    {
        /// <summary>
        /// 读取公共参数
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CommonParam> GetList()
        {
            var list = this.GetList(true);
            return list.ToList();
        }
        /// <summary>
        /// 根据ID获取镜像
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public CommonParam GetMirror(long id)
        {

            // Matches on Id and returns the first row, or null when none matches.
            return GetListByCondition<CommonParam>(r => r.Id, id).FirstOrDefault();
        }

        /// <summary>
        /// 获取指定参数
        /// </summary>
        /// <param name="paramType"></param>
        /// <returns></returns>
        public IEnumerable<CommonParam> GetParams(CommonParamType paramType)
        {
            // The type is matched by its enum name as text, the same form the duplicate checks
            // use; parameters deleted (IsDeleted set by Save) are left out.
            return this.GetListByCondition<CommonParam>(r => r.ParamType, paramType.ToString(), isDeleted: true);
        }

        /// <summary>
        /// 检测新增或修改时的参数名称重复
        /// </summary>
        /// <param name="info">公共参数实体</param>
        /// <returns></returns>
        public bool IsSameParamName(CommonParam info)
        {
            // The ID<>@Id term skips the row being edited, so an edit that keeps its own name is
            // not a duplicate; a new entity with Id 0 is compared against every live row of its
            // type.
            var result = this.GetList<int>(@"SELECT
case when EXISTS(
select * from INFRA_COMMON_PARAM   
where PARAM_TYPE=@PARAM_TYPE and isdeleted=0
and ParamName=@ParamName and ID<>@Id)  then 1 else 0 end"
                , new { Id = info.Id, PARAM_TYPE = info.ParamTypeEnum.ToString(), info.ParamName }).FirstOrDefault();
            // The query always yields one row holding 1 or 0, so 1 means another live row of the
            // same type already uses this name.
            return result == 1;
        }

        /// <summary>
        /// 检测新增或修改时的排序号重复
        /// </summary>
        /// <param name="info">公共参数实体</param>
        /// <returns></returns>
        public bool IsSameOrderNo(CommonParam info)
        {
            // Same scheme as IsSameParamName, but compares OrderNo within the type instead of the
            // name.
            var result = this.GetList<int>(@"SELECT
case when EXISTS(
select * from INFRA_COMMON_PARAM   
where PARAM_TYPE=@PARAM_TYPE  and isdeleted=0
and OrderNo=@OrderNo and ID<>@Id)  then 1 else 0 end"
                , new { Id = info.Id, PARAM_TYPE = info.ParamTypeEnum.ToString(), info.OrderNo }).FirstOrDefault();
            return result == 1;
        }
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="commonParam"></param>
        public void Delete(CommonParam commonParam)
        {
            Remove(commonParam);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="info"></param>
        public void SaveInfo(CommonParam info)
        {
            // Id 0 marks an entity never stored, so it is inserted; any other Id updates the
            // existing row.
            if (info.Id == 0)
                base.Add(info);
            else
                base.Modify(info);
        }

        /// <summary>
        /// 生成排序数
        /// </summary>
        /// <returns></returns>
        public int GenerateOrderNo(CommonParamType paramType)
        {
            // Rows holding NullOrderNo are left out of the maximum, so parameters without a real
            // order number never push the next number upward; with no qualifying rows the maximum
            // is 0.
            var curMaxOrderNo = GetList<int>(
                "select ifnull(max(orderno),0) from infra_common_param where param_type = @paramType and orderno != @maxOrderNo and isdeleted = 0",
                new { paramType = paramType.ToString(), maxOrderNo = CommonParam.NullOrderNo }
                ).FirstOrDefault();
            // With no qualifying rows the first number generated is OrderNoStep itself; otherwise
            // it is the current maximum plus OrderNoStep.
            var generateOrderNo = curMaxOrderNo + CommonParam.OrderNoStep;
            // Once the next step would pass MaxOrderNo, the parameter gets NullOrderNo instead of
            // a number past the limit.
            if (generateOrderNo > CommonParam.MaxOrderNo)
                generateOrderNo = CommonParam.NullOrderNo;
            return generateOrderNo;
        }

        /// <summary>
        /// 添加新增公共参数
        /// </summary>
        /// <param name="Param"></param>
        public object AddParams(CommonParam Param)
        {
            return base.Add(Param);
        }

        /// <summary>
        /// 获取实体数
        /// </summary>
        /// <returns></returns>
        public long GetMaxCount()
        {
            // count(*) always returns one row, so Single does not throw here; only rows not marked
            // deleted are counted.
            return this.GetList<long>("select count(*) from INFRA_COMMON_PARAM where IsDeleted=0").Single();
        }

        /// <summary>
        /// 读取单位档案列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<UnitParam> GetUnitParams()
        {
            var commonParams = GetParams(CommonParamType.UnitParam);
            // Each unit-type row is mapped to a UnitParam through CommonParam.ToDerived as the
            // sequence is enumerated.
            return commonParams.Select(CommonParam.ToDerived<UnitParam>);
        }
        /// <summary>
        /// 根据参数类型及参数名，判断该参数是否存在
        /// </summary>
        /// <param name="paramType">参数类型</param>
        /// <param name="paramName">参数名称</param>
        /// <returns></returns>
        public bool CheckCommonParam(CommonParamType paramType, string paramName)
        {
            // True when at least one live row of the given type has exactly this name.
            if (0 < this.GetList<long>("select count(*) from INFRA_COMMON_PARAM where IsDeleted=0 and PARAM_TYPE=@PARAM_TYPE and ParamName=@ParamName", new { PARAM_TYPE = paramType.ToString(), ParamName = paramName }).Single())
                return true;
            return false;
        }
    }
}
