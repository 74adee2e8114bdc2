/*
 * Caches lookup lists from the admin-parameter repository in static fields, filling each one on
 * its first request. Only the provinces-and-cities list can be reloaded, by passing isFromCache as
 * false; the others stay as first loaded.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// The lists are kept in static fields, so the ones loaded at start-up serve every later
    /// instance of the service.
    /// </summary>
    public class SysAdminParamService : ISysAdminParamService
    {
        private static IList<SysAdminParam> _provincesCities;
        private static IList<SysAdminParam> _provincesCitiesExclude;
        private static IList<SysAdminParam> _registeredCapitalUnit;
        private static IList<SysAdminParam> _registeredCapitalCurrency;
        private static IList<SysAdminParam> _paramNewBusinessMode;

        private readonly ISysAdminParamRepository _sysAdminParamRepository;

        public SysAdminParamService(ISysAdminParamRepository sysAdminParamRepository)
        {
            _sysAdminParamRepository = sysAdminParamRepository;
        }

        public IList<SysAdminParam> LoadProvincesCities(bool isFromCache)
        {
            // A reload replaces the shared list, so every instance sees it from then on.
            if (!isFromCache || _provincesCities == null)
            {
                _provincesCities = _sysAdminParamRepository.LoadProvincesCities();
            }
            return _provincesCities;
        }

        public IList<SysAdminParam> LoadProvincesCitiesExclude()
        {
            // A null result is not kept, so the next call asks the repository again.
            return _provincesCitiesExclude ?? (_provincesCitiesExclude = _sysAdminParamRepository.LoadProvincesCitiesExclude());
        }

        public IList<SysAdminParam> LoadRegisteredCapitalUnit()
        {
            return _registeredCapitalUnit ?? (_registeredCapitalUnit = _sysAdminParamRepository.LoadRegisteredCapitalUnit());
        }

        public IList<SysAdminParam> LoadRegisteredCapitalCurrency()
        {
            return _registeredCapitalCurrency ?? (_registeredCapitalCurrency = _sysAdminParamRepository.LoadRegisteredCapitalCurrency());
        }

        public IList<SysAdminParam> LoadParamNewBusinessMode()
        {
            return _paramNewBusinessMode ?? (_paramNewBusinessMode = _sysAdminParamRepository.LoadParamNewBusinessMode());
        }
    }
}
