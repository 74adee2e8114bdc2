using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Report;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// 读取报表的元数据
    /// </summary>
    public interface IReportRecordRepository: IRespository
    {
        /// <summary>
        /// Finds a saved report by its Entitle value, or returns null.
        /// </summary>
        ReportRecord GetCommonReport(string reportKey);
        IList<ReportRecord> GetCommonReports();
        /// <summary>
        /// Adds the report if absent or removes it if present, and flips its IsCommon flag.
        /// </summary>
        void Save(ReportRecord info);
    }
}
