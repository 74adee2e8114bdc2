/*
 * Thin service over the statistic-count repository: each method passes its arguments unchanged to
 * the injected repository and returns its result. GetAllWarehouseInfos is the exception, because
 * it resolves a warehouse repository from the container at call time.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Repository;

namespace Quabevo.Data.Service
{
    public class StatisticCountService : IStatisticCountService
    {
        #region attr

        private readonly IStatisticCountRepository _statisticCountRepository;

        #endregion

        #region LoadData

        public StatisticCountService(IStatisticCountRepository statisticCountRepository)
        {
            _statisticCountRepository = statisticCountRepository;
        }

        #endregion

        public long GetNum(string methodName)
        {
            return _statisticCountRepository.GetNum(methodName);
        }

        public void UpdateBillTime()
        {
            _statisticCountRepository.UpdateBillTime();
        }

        public bool IsDemoShow()
        {
            return _statisticCountRepository.IsDemoShow();
        }

        public bool IsExistProdAndSupplier()
        {
            return _statisticCountRepository.IsExistProdAndSupplier();
        }

        public IList<string> CustomProperties(string type)
        {
            return _statisticCountRepository.CustomProperties(type);
        }

        /// <summary>
        /// isDeleted defaults to true here and is always passed on explicitly, so any default
        /// declared on the repository method never applies through this call.
        /// </summary>
        public void ModifyPropertySql(string tableName, string propertyName, string oldValue, string newValue,
            bool isDeleted = true)
        {
            _statisticCountRepository.ModifyPropertySql(tableName, propertyName, oldValue, newValue, isDeleted);
        }

        public bool CanDelete(string tableName, string propertyName, string value, bool isDeleted = true)
        {
            return _statisticCountRepository.CanDelete(tableName, propertyName, value, isDeleted);
        }

        public DateTime? GetLastUpdateTime()
        {
            return _statisticCountRepository.GetLastUpdateTime();
        }

        public IList<Entity.Warehouse.WarehouseInfo> GetAllWarehouseInfos()
        {
            // The IWarehouseInfoRepository is resolved from ClassFactory on each call rather than
            // injected, and the method returns its GetRecalcedList result.
            return Quabevo.Core.Container.ClassFactory.GetInstance<IWarehouseInfoRepository>().GetRecalcedList();
        }
    }
}
