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

        ReportRecord GetMirror(long id);
        /// <summary>
        /// The live REPORT_RECORD row with this Entitle, or null.
        /// </summary>
        ReportRecord GetReportRecord(string reportKey);
        /// <summary>
        /// Removes the row by Id; null is ignored.
        /// </summary>
        void DeleteRecord(ReportRecord info);
        void ModifyRecord(ReportRecord info);
        void InsertRecord(ReportRecord info);
        /// <summary>
        /// Live rows flagged IsCommon.
        /// </summary>
        int GetCommonReportCount();
        IEnumerable<ReportRecord> GetViewList();
    }
}
