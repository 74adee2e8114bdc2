using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// Read-only lists of the system database (SYS_ADMIN_PARAM), kept once loaded.
    /// </summary>
    public interface ISysAdminParamService
    {
        /// <summary>
        /// Provinces with their cities, each list headed by a "请选择" entry. With isFromCache the
        /// list loaded before is returned when there is one; otherwise it is read again.
        /// </summary>
        IList<SysAdminParam> LoadProvincesCities(bool isFromCache);

        /// <summary>
        /// Provinces with their cities, without the "请选择" entries.
        /// </summary>
        IList<SysAdminParam> LoadProvincesCitiesExclude();

        IList<SysAdminParam> LoadRegisteredCapitalUnit();

        IList<SysAdminParam> LoadRegisteredCapitalCurrency();

        IList<SysAdminParam> LoadParamNewBusinessMode();
    }
}
