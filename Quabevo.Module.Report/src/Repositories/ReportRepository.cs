/*
 * Internal report repository with an empty body, so all of its behavior comes from
 * ModuleRepository while it is reachable through IReportRepository.
 */
using Quabevo.Core.NH;
using Quabevo.Domain.Infrastructure;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Repository.Interface;
using NHibernate;
using NHibernate.Criterion;


namespace Quabevo.Module.Report.Repositories
{
    internal class ReportRepository : ModuleRepository, IReportRepository
    {
    }
}
