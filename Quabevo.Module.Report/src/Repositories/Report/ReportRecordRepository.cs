/*
 * Repository for report records that adds no members of its own, taking all behavior from
 * ModuleRepository and exposing it as IReportRecordRepository.
 */
using Quabevo.Core.NH;
using Quabevo.Domain.Modules.Report;
using Quabevo.Module.Interface.Report.Repositories.Report;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Report.Repositories.Report
{
    public class ReportRecordRepository : ModuleRepository, IReportRecordRepository
    {
    }
}
