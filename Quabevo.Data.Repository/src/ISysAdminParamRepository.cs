using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;


namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 省市表仓储接口
    /// </summary>
    public interface ISysAdminParamRepository
    {
        /// <summary>
        /// 加载省市的结构为省>市
        /// </summary>
        /// <returns></returns>
        IList<SysAdminParam> LoadProvincesCities();

        /// <summary>
        /// 加载注册资本单位信息
        /// </summary>
        /// <returns></returns>
        IList<SysAdminParam> LoadRegisteredCapitalUnit();

        /// <summary>
        /// 加载注册资本币种信息
        /// </summary>
        /// <returns></returns>
        IList<SysAdminParam> LoadRegisteredCapitalCurrency();

        /// <summary>
        /// LoadParamNewBusinessMode
        /// </summary>
        /// <returns></returns>
        IList<SysAdminParam> LoadParamNewBusinessMode();
      /// <summary>
      /// Returns provinces with their cities as children, without the "请选择" placeholder rows.
      /// </summary>
      IList<SysAdminParam> LoadProvincesCitiesExclude();
    }
}
