/*
 * Declares the ReportRecord service contract on top of ICommonHandler. Inside this namespace
 * EntityType is an alias for ReportRecord, so every member here takes or returns ReportRecord, and
 * the inherited handler members are bound to ReportRecord as well.
 */
using Quabevo.Data.Entity.Report;
using Quabevo.Core.Common.Helpers;
using System.Collections.Generic;

namespace Quabevo.Data.Service.Interface
{
    

    using EntityType = ReportRecord;

    public interface IReportRecordService : ICommonHandler<EntityType>
    {
        EntityType GetReportRecord(string reportKey);
        void SaveWithoutTran(EntityType item);
        int GetCommonReportCount();
        /// <summary>
        /// 常用报表
        /// </summary>
        IList<EntityType> GetCommonReports();
        IEnumerable<EntityType> GetViewList();
        void Save(EntityType item);
    }
}
